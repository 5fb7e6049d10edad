using System; 
using System.ComponentModel; 
using System.Drawing; 
using System.Windows.Forms; 

namespace MelraZo
{
	/// <summary>
	/// Provideds generic functionality for a Textbox control that parses and allows for setting of HotKeys
	/// or keyboard shortcuts which are common to most windows applications.
	/// 
	///  CONTROL_ESC	
	/// 
	/// Here is the list of the currently defined keys.
    /// VK_LBUTTON        (1)  Left mouse button                          
    /// VK_RBUTTON        (2)  Right mouse button                               
    /// VK_CANCEL         (3)  Control-break processing                           
    /// VK_MBUTTON        (4)  Middle mouse button (three-button mouse)      
    /// VK_XBUTTON1       (5) 
    /// VK_XBUTTON2       (6)
    /// VK_BACK           (8)  BACKSPACE key
    /// VK_TAB           (9)  TAB key
    /// VK_CLEAR           (12)  CLEAR key          
    /// VK_RETURN           (13) ENTER key
    /// VK_SHIFT           (16) SHIFT key                
    /// VK_CONTROL           (17)  CTRL key                 
    /// VK_MENU           (18)  ALT key        
    /// VK_PAUSE               (19)  PAUSE key        
    /// VK_CAPITAL           (20)  CAPS LOCK key         
    /// VK_ESCAPE           (27) ESC key
    /// VK_SPACE           (32)  SPACEBAR                     
    /// VK_PRIOR           (33) PAGE UP key   
    /// VK_NEXT           (34) PAGE DOWN key         
    /// VK_END           (35) END key 
    /// VK_HOME           (36)  HOME key
    /// VK_LEFT           (37)  LEFT ARROW key 
    /// VK_UP           (38) UP ARROW key
    /// VK_RIGHT           (39)  RIGHT ARROW key   
    /// VK_DOWN           (40) DOWN ARROW key      
    /// VK_SELECT           (41) SELECT key   
    /// VK_EXECUTE           (43)  EXECUTE key    
    /// VK_PRINT           (42)  PRINT key  
    /// VK_SNAPSHOT           (44)  PRINT SCREEN key 
    /// VK_INSERT           (45) INS key  
    /// VK_DELETE           (46)  DEL key
    /// VK_HELP           (47)  HELP key   
    ///  VK_0 - 0 key  
    ///  VK_1 - 1 key    
    ///  VK_2 - 2 key   
    ///  VK_3 - 3 key     
    ///  VK_4 - 4 key     
    /// VK_5 - 5 key      
    /// VK_6 - 6 key     
    /// VK_7 - 7 key            
    /// VK_8 - 8 key           
    /// VK_9 - 9 key           
    /// VK_A - A key     
    /// VK_B - B key    
    /// VK_C - C key    
    /// VK_D - D key            
    /// VK_E - E key            
    /// VK_F - F key            
    ///  VK_G - G key           
    ///  VK_H - H key           
    ///  VK_I - I key           
    ///  VK_J - J key           
    ///  VK_K - K key           
    ///  VK_L - L key           
    ///  VK_M - M key     
    ///  VK_N - N key                        
    ///  VK_O - O key                        
    ///  VK_P - P key                        
    ///  VK_Q - Q key                        
    ///  VK_R - R key                        
    ///  VK_S - S key                        
    ///  VK_T - T key                        
    ///  VK_U - U key                        
    ///  VK_V - V key                        
    ///  VK_W - W key                        
    ///  VK_X - X key                        
    ///  VK_Y - Y key                        
    /// VK_Z - Z key
    /// VK_LWIN                (5Bh)  Left Windows logo key (Microsoft Natural Keyboard)        
    /// VK_RWIN            (5Ch)  Right Windows logo key (Microsoft Natural Keyboard)  
    /// VK_APPS            (5Dh)  Applications key (Microsoft Natural Keyboard)  
    /// VK_NUMPAD0        (60h)  Numeric keypad 0 key 
    /// VK_NUMPAD1        (61h)  Numeric keypad 1 key          
    /// VK_NUMPAD2        (62h)  Numeric keypad 2 key         
    /// VK_NUMPAD3        (63h)  Numeric keypad 3 key         
    /// VK_NUMPAD4        (64h)  Numeric keypad 4 key          
    /// VK_NUMPAD5        (65h)  Numeric keypad 5 key          
    /// VK_NUMPAD6        (66h)  Numeric keypad 6 key        
    /// VK_NUMPAD7        (67h)  Numeric keypad 7 key        
    /// VK_NUMPAD8        (68h)  Numeric keypad 8 key        
    /// VK_NUMPAD9        (69h)  Numeric keypad 9 key        
    /// VK_MULTIPLY       (6Ah)  Multiply key        
    ///  VK_ADD               (6Bh)  Add key        
    ///  VK_SEPARATOR          (6Ch)  Separator key        
    ///  VK_SUBTRACT           (6Dh)  Subtract key        
    ///  VK_DECIMAL            (6Eh)  Decimal key        
    /// VK_DIVIDE             (6Fh)  Divide key        
    ///  VK_F1                 (70h)  F1 key        
    /// VK_F2                (71h)  F2 key         
    ///  VK_F3                 (72h)  F3 key        
    ///  VK_F4                 (73h)  F4 key        
    ///  VK_F5                 (74h)  F5 key        
    ///  VK_F6                 (75h)  F6 key        
    ///  VK_F7                 (76h)  F7 key        
    ///  VK_F8                 (77h)  F8 key        
    ///  VK_F9                 (78h)  F9 key        
    ///  VK_F10                (79h)  F10 key        
    /// VK_F11                (7Ah)  F11 key  
    /// VK_F12                (7Bh) F12 key  
    /// VK_NUMLOCK            (90h)  NUM LOCK key          
    /// VK_SCROLL             (91h)  SCROLL LOCK key           
    /// VK_LSHIFT             (A0h)  Left SHIFT key        
    /// VK_RSHIFT             (A1h)  Right SHIFT key         
    /// VK_LCONTROL           (A2h)  Left CONTROL key         
    /// VK_RCONTROL            (A3h)  Right CONTROL key          
    /// VK_LMENU              (A4h)  Left MENU key          
    /// VK_RMENU              (A5h)  Right MENU key         
    /// VK_PLAY               (FAh)  Play key           
    /// VK_ZOOM               (FBh)  Zoom key                          
	///  
	/// Long Combination Strings:
	/// VK_CONTROL_C
	/// VK_CONTROL_SHIFT_C
	/// VK_CONTROL_SHIFT_ALT_C_O 
	 
	/// </summary> 
	///
	public class HotKeyControl : TextBox, IHotKey, IMessageFilter
	{
		public event HotkeyChange HotkeySet ;
		#region Drawing and Control Events
        private System.ComponentModel.Container components = null;
        private bool sensing = false;
		private bool winDown = false;
		private bool ctrlDown = false;
		private bool altDown = false;
		private bool shiftDown = false;
		private Keys hotKey = Keys.None; 
		private string modifiers = "";
		/// <summary>
		/// Constructor.  Register with the Messagepump to receive messages.
		/// Register a LOSTFOCUS handler to sense when you have left the control.
		/// Do this so that you do not wreck other apps which also filter messages.
		/// </summary>
		public	HotKeyControl() : base()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			this.BackColor = System.Drawing.SystemColors.Control;
			// The filter is application-wide. It sees keys even when this control does not have
			// focus, which is why sensing is limited to the armed state and cleared on LostFocus.
			Application.AddMessageFilter(this);
			LostFocus += new System.EventHandler(this.HotKeyControl_LostFocus);
		}

		[Browsable(false)]
		public bool Windows { get { return winDown ;} }
		[Browsable(false)]
		public bool Control { get { return ctrlDown ;} }
		[Browsable(false)]
		public bool Shift { get { return shiftDown ;} }
		[Browsable(false)]
		public bool Alt { get { return altDown ;} }
		[Browsable(false)]
		public Keys Key { get { return hotKey ;} }
		[Browsable(false)]
		public string Modifiers { get { return modifiers;} }

		/// <summary>
		/// Call this function before you want to set a hotkey.
		/// This gets the control ready for a hotkey sequence.
		/// A hotkey can be any combination of CTRL+SHIFT+ALT+WIN*+Key where
		/// key must not be one of the keys CTRL,SHIFT,ALT,WIN
		/// </summary>
		public void SenseHotKey()
		{
			// The background switches to the Window colour while armed and back to Control once
			// capture ends or focus is lost. This lets the user see the state.
			sensing = true;
			this.BackColor = System.Drawing.SystemColors.Window ; 
		}
		/// <summary>
		/// The Message Pump messages which this object wants to receive first.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			// Only key-down (0x100), key-up (0x101), system key-down (0x104) and system key-up
			// (0x105) pass this test, so a Win key released together with Alt still clears winDown.
			if(m.Msg == 0x100 || m.Msg == 0x101 || m.Msg == 0x104 || m.Msg == 0x105)
			{
				// Alt combinations arrive as the system key-down message, so it must count as a
				// press here. Without it Alt+key would never be captured.
				bool keyDown = (m.Msg == 0x100 || m.Msg == 0x104 ); //WM_KEYDOWN or WM_SYSKEYDOWN
				// The mask keeps only the key code bits of WParam. Modifiers are read separately
				// from the current keyboard state, because the message carries only the one key.
				Keys virtKey = (Keys) ((int)m.WParam) & Keys.KeyCode;
				Keys modifier = System.Windows.Forms.Control.ModifierKeys;

				// The Windows key state is tracked by hand from its own down and up messages,
				// because ModifierKeys reports only Ctrl, Shift and Alt. This runs even when not
				// sensing, so the flag stays current before SenseHotKey is called.
				winDown = ( virtKey == Keys.LWin || virtKey == Keys.RWin ? keyDown : winDown );
				if(sensing)
				{
					//All modifiers set here.  backtab key has funny virt code
					// ignore if it happens.
					// so does PA1 - unix signal on the mainframe.
					if(   keyDown && virtKey != Keys.ControlKey && virtKey != Keys.Control 
						 && virtKey != Keys.ShiftKey && virtKey != Keys.Shift && virtKey != Keys.Alt
						 && virtKey != Keys.Menu && virtKey != Keys.LWin && virtKey != Keys.RWin) 
						// Fires when user defined hot key is pressed.
					{
						// The modifiers are read at the moment the final key goes down, not from
						// earlier messages. Whatever is held at that instant is what gets
						// recorded.
						ctrlDown = ((modifier & Keys.Control ) == Keys.None ? false : true );
						shiftDown = ((modifier & Keys.Shift ) == Keys.None ? false : true );
						altDown = ((modifier & Keys.Alt ) == Keys.None ? false : true );
						// The order Ctrl, Shift, Alt, Win is fixed. Listeners that parse Text or
						// Modifiers depend on it. For example, Ctrl and Alt held gives "Ctrl+Alt+"
						// before trimming.
						modifiers = (ctrlDown ? "Ctrl+" : "")
							 + (shiftDown ? "Shift+" : "")
							 + (altDown ? "Alt+" : "")
							 + (winDown ? "Win+" : "");
						// The trailing '+' is stripped, so "Ctrl+Alt+" becomes "Ctrl+Alt". With no
						// modifiers the string stays empty.
						modifiers = modifiers.Trim(new char[]{'+',' '});

						// The Cancel virtual key is stored as Pause. Pressing Ctrl+Pause reports
						// Cancel as the key, so the Pause key is mapped back to itself.
						if(virtKey == Keys.Cancel)
						{
							hotKey = Keys.Pause; // cancel is not quite what you think it shuold be
												// Apparently this is a unix siganl. 
						}
						else
						{
							hotKey = virtKey;
						}
						// Text has the form modifiers|key, for example "Ctrl+Shift|C". With no
						// modifiers it starts with the bar, as in "|F5".
						Text = modifiers + "|" + hotKey.ToString();
						// Sensing is turned off before listeners run, so exactly one combination
						// is captured per SenseHotKey call. A handler may call SenseHotKey again
						// to re-arm the control.
						sensing = false;
						this.BackColor = System.Drawing.SystemColors.Control ; 

						if(HotkeySet != null)
						{
							// The control passes itself as both sender and arguments. Handlers
							// read Key, Modifiers and the flags from it.
							HotkeySet(this,this);
						}
					}
				}
			}
			// The message is never consumed, so the focused control and other filters still
			// receive every key.
			return false;
		}
		
				/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			// The application-wide filter added in the constructor goes with the control.
			if( disposing )
				Application.RemoveMessageFilter(this);
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
		/// <summary> 
		/// Draws the control.  Not really needed onPaint because the parent is doing hte work.
		/// However, this example shows that if we overide the class and do OnPaint we can draw
		/// over the background or in front of the parent.
		/// </summary>
		/// 
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Calling the base class OnPaint
			base.OnPaint(pe);
		}
		/// <summary>
		/// Quit actively sensing for a hotkey combination.
		/// </summary>
		protected void HotKeyControl_LostFocus(object sender, System.EventArgs e)
		{
			// Losing focus disarms capture without changing the stored hotkey, Text or flags, and
			// without raising HotkeySet.
			sensing = false;
			this.BackColor = System.Drawing.SystemColors.Control ; 
		}
	}
}
