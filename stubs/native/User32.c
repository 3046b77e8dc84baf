/* Stands in for User32.dll's GetWindowThreadProcessId, which 013 XlsFile calls with the Hwnd of
   the Excel stand-in (stubs/Excel) to find and end "its Excel process". There a window handle is
   the id of the process that owns the window; this gives that process id, and as the thread id
   its main thread's (the same number on Linux). A handle that names no running process, or names
   this process, is no window: 0 and process id 0. */
#include <errno.h>
#include <signal.h>
#include <stdint.h>
#include <unistd.h>

int GetWindowThreadProcessId(void *window, int *process)
{
	intptr_t id = (intptr_t)window;
	*process = 0;
	if (id <= 0 || id > INT32_MAX || id == getpid() || (kill(id, 0) != 0 && errno != EPERM))
		return 0;
	*process = (int)id;
	return (int)id;
}
