using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;

namespace SendCtrlCode
{
    class Program
  {
    // Set up DLL's for function calls
    [DllImport("kernel32.dll", SetLastError = true)]
    static extern bool GenerateConsoleCtrlEvent(int sigevent, int dwProcessGroupId);

    [DllImport("kernel32.dll", SetLastError = true)]
    static extern bool AttachConsole(int dwProcessId);

    [DllImport("kernel32.dll", SetLastError = true)]
    static extern bool FreeConsole();

    delegate bool HandlerRoutine(int dwCtrlType);

    [DllImport("kernel32.dll", SetLastError = true)]
    static extern bool SetConsoleCtrlHandler(HandlerRoutine handler, bool add);


   static void Main(string[] args)
  {
    //**************************
    // Variable Declarations
    //**************************
    int procID = 0;       // Process ID of console application to signal
    int ctrlCode = 0;     // Control code type
    int exitCode = 1;     // Exit code, 0 once the control code is sent
    Process procTarget = null;

    //****************
    // Startup
    //****************
    Console.WriteLine("Console Signaler (SendCtrlCode) v 1.4: Scott Brivilio\r\n");

    //*******************************
    // Get Command Line Arguments
    //*******************************
    if(args.Length != 2)
    {
      Console.WriteLine("USAGE\r\nargs[0] ProcessID of console application to signal");
      Console.WriteLine("args[1] Control code number\r\nCTRL_C=0\r\nCTRL_BREAK=1\r\n\r\n\r\nBYE!");
      // sleep a while before leaving
      Thread.Sleep(2000);
      // Exits 1 when the argument count is wrong.
      Environment.Exit(1);
    }
    try
    {
      //******************
      // Parse Arguments
      //******************
      procID = Convert.ToInt32(args[0]);   // process ID is args[0]
      // Convert.ToInt32 throws on non-numeric or overflowing text, which the catch below reports
      // as an exit 1.
      ctrlCode = Convert.ToInt32(args[1]); // control code is args[1]
      // Only 0 and 1 pass: GenerateConsoleCtrlEvent generates no other event.
      if ((ctrlCode < 0) || (ctrlCode > 1))
        throw new Exception("Control Code out of range");

      Console.WriteLine("Received arguments {0},{1}",ctrlCode,procID);

      // get our process
      procTarget = Process.GetProcessById(procID);
    } catch(Exception ex)
    {
      //*********************
      // Lame way to EXIT!!
      //*********************
      Console.WriteLine("\r\nTerminating with process error:\r\n" + ex.Message);
      Environment.Exit(1);
    }

    //*************************
    // Send control codes
    //*************************
    try
    {
      Console.WriteLine("Goodbye as I am attaching to console {0}",procTarget.ProcessName);
      // Detaching first is required because AttachConsole fails while this process still owns a
      // console.
      FreeConsole(); // remove this console

      //***********************************
      // attach to our target console
      //***********************************
      if (AttachConsole(procTarget.Id) == true)
      {
        Thread.Sleep(128); // give the OS time to get set
        Console.WriteLine("**************** SENDING CTRL CODE ****************");
        // Process group 0 sends the event to every process sharing the attached console, so this
        // process receives it as well: its handler takes the event so the code below runs.
        SetConsoleCtrlHandler(dwCtrlType => true, true);
        if (GenerateConsoleCtrlEvent(ctrlCode, 0) == false)
        {
          Console.WriteLine(procTarget.ProcessName + " " + procTarget.Id + " signal failed!\r\nGetLastError = " + Marshal.GetLastWin32Error());
          Console.WriteLine("Detaching from console!");
        }
        else
          exitCode = 0;
        // Reached only when the attach succeeded; afterwards no console is attached, so later
        // writes have nowhere to go.
        FreeConsole(); // release this console, it was just a jump off
      }
      else
        Console.WriteLine(procTarget.ProcessName + " " + procTarget.Id + " attach failed!\r\nGetLastError = " + Marshal.GetLastWin32Error());
    }
    catch // we need to do nothing and return to the calling program
    {
    }
    // Exits 0 only when the control code was sent; anything else gives 1.
    Environment.Exit(exitCode);

  }// end main
  } // end class
}
