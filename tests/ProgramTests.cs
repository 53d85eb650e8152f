using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SendCtrlCode.Tests
{
  public class ProgramTests
  {
    // Main ends in Environment.Exit, so each test starts the built program as its users do
    static (int, string) Run(params string[] args)
    {
      var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "SendCtrlCode"), args)
      {
        RedirectStandardOutput = true
      };
      using var proc = Process.Start(start);
      string output = proc.StandardOutput.ReadToEnd();
      proc.WaitForExit();
      return (proc.ExitCode, output);
    }

    [Fact]
    public void NoArgumentsPrintUsage()
    {
      var (exitCode, output) = Run();
      Assert.Equal(1, exitCode);
      Assert.Contains("USAGE", output);
    }

    [Theory]
    [InlineData("abc", "0")]        // process id not a number
    [InlineData("1", "2")]          // control code out of range: only 0 and 1 can be generated
    [InlineData("2147483647", "0")] // no such process
    public void BadArgumentsExit1(string procID, string ctrlCode)
    {
      var (exitCode, output) = Run(procID, ctrlCode);
      Assert.Equal(1, exitCode);
      Assert.Contains("Terminating with process error", output);
    }

    [Fact]
    public void CtrlCEndsTargetAndNotItself()
    {
      // env resets SIGINT, which a shell leaves ignored in background jobs
      using var sleep = Process.Start("env", "--default-signal=INT sleep 30");
      var (exitCode, output) = Run(sleep.Id.ToString(), "0");
      Assert.Equal(0, exitCode);
      Assert.Contains("SENDING CTRL CODE", output);
      Assert.True(sleep.WaitForExit(5000));
      Assert.Equal(130, sleep.ExitCode);
    }
  }
}
