/* Stand-in for Windows' kernel32 console calls (FreeConsole, AttachConsole and
   GenerateConsoleCtrlEvent), used away from Windows. A console is a process here,
   and a console control event is the signal that stands nearest to it. */
#include <errno.h>
#include <signal.h>
#include <sys/types.h>

static int held = 1;   /* the program starts holding a console of its own */
static pid_t attached; /* the process whose console is attached, 0 for none */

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

int GenerateConsoleCtrlEvent(int sigevent, int dwProcessGroupId)
{
  /* CTRL_C, CTRL_BREAK, CTRL_CLOSE, (3), (4), CTRL_LOGOFF, CTRL_SHUTDOWN */
  static const int signals[] = { SIGINT, SIGQUIT, SIGHUP, 0, 0, SIGHUP, SIGTERM };
  if (sigevent < 0 || sigevent > 6 || signals[sigevent] == 0 || attached == 0)
  {
    errno = EINVAL;
    return 0;
  }
  return kill(dwProcessGroupId == 0 ? attached : -dwProcessGroupId, signals[sigevent]) == 0;
}
