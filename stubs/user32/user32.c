/*
 * Stand-in for the Windows desktop (user32.dll) where there is none: built as libuser32.so
 * beside the program. There is no shell desktop window, so FindWindow finds nothing, and
 * PostMessage writes what it was given to standard error.
 */
#include <stdio.h>

void *FindWindow(const char *className, const char *windowName)
{
	return 0;
}

int PostMessage(void *hWnd, int msg, int wParam, int lParam)
{
	fprintf(stderr, "PostMessage: window %p, message 0x%X, wParam %d, lParam %d\n", hWnd, msg, wParam, lParam);
	return 1;
}
