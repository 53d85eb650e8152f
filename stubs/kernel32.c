/* Stand-in for Windows' kernel32 console calls (FreeConsole, AttachConsole,
   GenerateConsoleCtrlEvent and SetConsoleCtrlHandler), used away from Windows. A console
   is a process here, and a console control event is the signal that stands nearest to it. */
#include <errno.h>
#include <signal.h>
#include <sys/types.h>
#include <unistd.h>

static int held = 1;        /* the program starts holding a console of its own */
static pid_t attached;      /* the process whose console is attached, 0 for none */
static int (*handler)(int); /* the caller's handler routine, 0 for the default one */

int FreeConsole(void)
{
  held = 0;
  attached = 0;
  return 1;
}

int AttachConsole(int dwProcessId)
{
  if (held)
  {
    errno = EPERM;
    return 0;
  }
  if (kill(dwProcessId, 0) != 0)
    return 0;
  held = 1;
  attached = dwProcessId;
  return 1;
}

int SetConsoleCtrlHandler(int (*routine)(int), int add)
{
  handler = add ? routine : 0;
  return 1;
}

int GenerateConsoleCtrlEvent(int sigevent, int dwProcessGroupId)
{
  /* CTRL_C, CTRL_BREAK: no other event can be generated */
  static const int signals[] = { SIGINT, SIGQUIT };
  if (sigevent < 0 || sigevent > 1 || attached == 0)
  {
    errno = EINVAL;
    return 0;
  }
  if (kill(dwProcessGroupId == 0 ? attached : -dwProcessGroupId, signals[sigevent]) != 0)
    return 0;
  /* group 0 is every process on the console, the caller too: unless its handler takes
     the event, the default one ends it */
  if (dwProcessGroupId == 0 && (handler == 0 || !handler(sigevent)))
    kill(getpid(), signals[sigevent]);
  return 1;
}
