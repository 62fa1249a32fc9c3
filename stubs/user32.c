/*
 * Stand-in for the Windows desktop's user32.dll, so that velvovo runs under Mono on Linux.
 * The build compiles it into libuser32.so beside velvovo.exe, which Mono loads for
 * [DllImport("user32.dll")]. There is no Windows desktop here, so there are no windows:
 * FindWindow finds none, GetWindowText gives an empty title, EnumThreadWindows has no
 * window to enumerate and SendMessage returns 0. The last two print one line on stderr,
 * so that a run shows that they were reached.
 */
#include <stdio.h>

int FindWindow(const char *className, const char *windowName)
{
	return 0;
}

int GetWindowText(void *hWnd, char *text, int maxCount)
{
	/* an empty string, whether Mono passes one- or two-byte characters */
	if (maxCount > 0) {
		text[0] = 0;
		text[1] = 0;
	}
	return 0;
}

int EnumThreadWindows(int threadId, void *enumProc, void *lParam)
{
	fprintf(stderr, "user32 stand-in: EnumThreadWindows(%d, %p, %p)\n", threadId, enumProc, lParam);
	return 0;
}

int SendMessage(void *hWnd, int msg, int wParam, int lParam)
{
	fprintf(stderr, "user32 stand-in: SendMessage(%p, 0x%x, 0x%x, %d)\n", hWnd, msg, wParam, lParam);
	return 0;
}
