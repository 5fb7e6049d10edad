using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;

namespace MelraZo{
	/// <summary>
	/// One menu entry read from a registry key under the current user, with flags for whether it is
	/// cached and whether it needs saving.
	/// </summary>
	public class MenuItem{
		private int myIndex;
		private string myName = "";
		private string myIcon = "";
		private string myFolderFilter = "";
		private bool myShowSubs = true;
		private bool myFlattenSubs = false;
		private bool myCached = false;
		private bool myNeedSaving = false;
		private string myRegKey = "";

		/// <summary>
		/// Initializes a new instance of the MenuItem class.
		/// </summary>
		/// <param name="regkey">Registry key of that location</param>
		public MenuItem(string regkey){
			this.myRegKey = regkey;
			// If the key does not exist, every field keeps its default: empty strings, index 0,
			// subfolders shown, not flattened.
			RegistryKey BaseKey = Registry.CurrentUser.OpenSubKey(myRegKey);
			if(BaseKey != null){
				object obj;
				TypeConverter Converter = TypeDescriptor.GetConverter(
					System.Type.GetType("System.Int32"));
				try{				
					// The index comes from the last segment of the key path, so a key ending in
					// "\3" gives index 3.
					string Name=BaseKey.Name.Remove(0, BaseKey.Name.LastIndexOf(@"\")+1);
					this.myIndex = (int)Converter.ConvertTo(Name,
						System.Type.GetType("System.Int32"));
				}catch(FormatException){
				}
			
				obj = BaseKey.GetValue("Icon");
				if(obj != null)this.myIcon = obj.ToString();
			
				obj = BaseKey.GetValue("Name");
				if(obj != null)this.myName = obj.ToString();

				obj = BaseKey.GetValue("Folder Filter");
				if(obj != null)this.myFolderFilter = obj.ToString();

				obj = BaseKey.GetValue("Folder Display Subs");
				// Only a stored value of exactly 1 means true. The cast needs the value to be a
				// DWORD, so a string value throws InvalidCastException.
				if(obj != null)this.myShowSubs = 1==(int)obj;

				obj = BaseKey.GetValue("Display Without SubMenus");
				if(obj != null)this.myFlattenSubs = 1==(int)obj;

				BaseKey.Close();
			}
		}

		/// <summary>
		/// Initializes a new instance of the MenuItem class.
		/// </summary>
		/// <param name="index">Registry index</param>
		/// <param name="name">Display name</param>
		public MenuItem(int index, string name){
			// This entry is marked cached and never reads the registry, so RegKey stays empty
			// until it is set.
			this.myIndex = index;
			this.myName = name;
			this.myCached = true;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		/// <returns>The name associated with the entry.</returns>
		public string Name{
			get{ return myName;}
			set{ myName = value;}
		}

		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public string Icon{
			get{ return myIcon;}
			set{ myIcon = value;}
		}

		/// <summary>
		/// Gets or sets the folder filter.
		/// </summary>
		/// <value>The folder filter.</value>
		public string FolderFilter{
			get{ return myFolderFilter;}
			set{ myFolderFilter = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show subfolders].
		/// </summary>
		/// <value>If true the program shall show subfolders of the source as a submenu.</value>
		public bool ShowSubfolders{
			get{ return myShowSubs;}
			set{ myShowSubs = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [flatten subfolders].
		/// </summary>
		/// <value>If true all subfolders will be displayed without submenus.</value>
		public bool FlattenSubFolders{
			get{ return myFlattenSubs;}
			set{ myFlattenSubs = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [cached].
		/// </summary>
		/// <value>If true the program reads its data from the cache.</value>
		public bool Cached{
			get{ return this.myCached;}
			set{ myCached = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [need saving].
		/// </summary>
		/// <value>If true this menu item needs saving to the registry.</value>
		public bool NeedSaving{
			get{ return this.myNeedSaving;}
			set{ myNeedSaving = value;}
		}

		/// <summary>
		/// Gets or sets the reg key.
		/// </summary>
		/// <value>The reg key.</value>
		public string RegKey{
			get{ return this.myRegKey;}
			set{ myRegKey = value;}
		}

		/// <summary>
		/// Gets or sets the Registry Index.
		/// </summary>
		/// <value>The registry Index of the menu.</value>
		public int Index{
			get{ return this.myIndex;}
			set{ myIndex = value;}
		}
	}
}
