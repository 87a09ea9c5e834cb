// Stand-in for System.CodeDom.Compiler.Executor.ExecWaitWithCapture of the .NET Framework.
// Mono's takes the whole command line as the program's name and writes no header, so the
// compiler services' calls, in this same namespace, bind to this class instead.
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace CyviRen.GalsaVia {
	public static class Executor {
		/// <summary>
		/// Runs cmd, whose first word (quoted or not) is the program and the rest its
		/// arguments, and waits for it. The output file, taken from tempFiles when outputName
		/// is empty, starts with the current directory, "> ", cmd and two empty lines in UTF-8
		/// with a byte-order mark, then gets the program's standard output; the error file gets
		/// its standard error. Returns the exit code.
		/// </summary>
		public static int ExecWaitWithCapture(string cmd, TempFileCollection tempFiles, ref string outputName, ref string errorName) {
			if (string.IsNullOrEmpty(outputName)) {
				outputName = tempFiles.AddExtension("out");
			}
			if (string.IsNullOrEmpty(errorName)) {
				errorName = tempFiles.AddExtension("err");
			}

			string rest = cmd.TrimStart();
			string program;
			int end;
			if (rest.StartsWith("\"")) {
				end = rest.IndexOf('"', 1);
				if (end == -1) {
					end = rest.Length;
				}
				program = rest.Substring(1, end - 1);
				end++;
			} else {
				end = rest.IndexOfAny(new char[] { ' ', '\t' });
				if (end == -1) {
					end = rest.Length;
				}
				program = rest.Substring(0, end);
			}
			string arguments = end < rest.Length ? rest.Substring(end).TrimStart() : string.Empty;

			using (FileStream output = new FileStream(outputName, FileMode.Create, FileAccess.Write))
			using (FileStream error = new FileStream(errorName, FileMode.Create, FileAccess.Write)) {
				using (StreamWriter header = new StreamWriter(output, new UTF8Encoding(true), 1024, true)) {
					header.Write(Directory.GetCurrentDirectory() + "> " + cmd);
					header.WriteLine();
					header.WriteLine();
					header.WriteLine();
				}

				ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
				startInfo.UseShellExecute = false;
				startInfo.CreateNoWindow = true;
				startInfo.RedirectStandardOutput = true;
				startInfo.RedirectStandardError = true;
				using (Process process = Process.Start(startInfo)) {
					// Both pipes are drained at once, so a child filling one cannot block.
					Task errorCopy = process.StandardError.BaseStream.CopyToAsync(error);
					process.StandardOutput.BaseStream.CopyTo(output);
					errorCopy.Wait();
					process.WaitForExit();
					return process.ExitCode;
				}
			}
		}
	}
}
