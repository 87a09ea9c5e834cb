/*
 * Compiles C# source with the csc.exe of the running runtime into an executable in the temp
 * folder, and maps csc's console output to CompileError entries. ExecuteCompile writes the source
 * to a temp file and runs csc with its output captured to files. It then hands the stdout file to
 * ParseOutput, which decides success and stores any errors in CompileErrors. The source and
 * capture files are deleted whatever the outcome.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

using System.CodeDom.Compiler;

namespace CyviRen.GalsaVia {
	public class CSharpCompilerService : ICompilerService {
		public CSharpCompilerService() {
		}
		/// <summary>
		/// csc prints three lines before any errors. Fewer means failure, exactly three means
		/// success, and each further line becomes one error. /utf8output makes the output UTF-8.
		/// </summary>
		private bool ParseOutput(string filename) {
			using (StreamReader stream = new StreamReader(filename, Encoding.UTF8)) {
				int i = 0;
				for (i = 0; i < 3; i++) {
					if (stream.ReadLine() == null) {
						return false;
					}
				}

				string line = stream.ReadLine();
				if (line == null) {
					return true;
				}

				ArrayList compileErrorArrayList = new ArrayList();
				do 
				{
					compileErrorArrayList.Add(ParseCompileErrorString(line));
					line = stream.ReadLine();
				} while (line != null);

				if (compileErrorArrayList.Count > 0) {
					// parse error
					CompileErrors = (CompileError[])compileErrorArrayList.ToArray(typeof(CompileError));
					return false;
				}
			}
			return false;
		}
		private CompileError ParseCompileErrorString(string error) {
			CompileError compileError = new CompileError(-1, -1, error);

			int lastIndex = error.IndexOf("(");
			if (lastIndex == -1) {
				return compileError;
			}
			error = error.Substring(lastIndex + 1);
			lastIndex = error.IndexOf(",");
			if (lastIndex == -1) {
				return compileError;
			}
			compileError.Line = int.Parse(error.Substring(0, lastIndex));
			error = error.Substring(lastIndex + 1);
			lastIndex = error.IndexOf(")");
			if (lastIndex == -1) {
				return compileError;
			}
			compileError.Column = int.Parse(error.Substring(0, lastIndex));
			// The colon is searched in text that still begins with the column digits and ")",
			// neither of which contains one.
			lastIndex = error.IndexOf(":");
			if (lastIndex == -1) {
				return compileError;
			}
			compileError.Message = error.Substring(lastIndex + 2);

			return compileError;
		}
		protected override bool ExecuteCompile(string sourceCode, string fileName) {
			string targetPath = ICompilerService.GetTempOutputFileName(fileName);
			string sourceFilename = Path.GetTempFileName();
			string stdOutTempFile = null;
			string stdErrTempFile = null;
			try {
				// File.CreateText writes UTF-8 without a byte order mark.
				using (StreamWriter streamWriter = File.CreateText(sourceFilename)) {
					streamWriter.Write(sourceCode);
				}

				TempFileCollection tempFiles = new TempFileCollection();
				// csc is taken from the running runtime's directory rather than from PATH. Mono's
				// directory has no trailing separator, so the path is joined with Path.Combine.
				String csc = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "csc.exe");
				Executor.ExecWaitWithCapture("\"" + csc + "\" /warn:0 /nologo /utf8output /out:\"" + targetPath + "\" \"" + sourceFilename + "\"", 
					tempFiles, ref stdOutTempFile, ref stdErrTempFile);
				if (!ParseOutput(stdOutTempFile)) {
					return false;
				}
				TargetFileName = targetPath;
				return true;
			} catch (Exception e) {
				if (File.Exists(targetPath)) {
					File.Delete(targetPath);
				}
				
				CompileError[] newCompileErrors = new CompileError[1];
				newCompileErrors[0] = new CompileError(-1, -1, e.Message);
				
				CompileErrors = newCompileErrors;
				return false;
			} finally {
				if (File.Exists(sourceFilename)) {
					File.Delete(sourceFilename);
				}
				if (stdOutTempFile != null && File.Exists(stdOutTempFile)) {
					File.Delete(stdOutTempFile);
				}
				if (stdErrTempFile != null && File.Exists(stdErrTempFile)) {
					File.Delete(stdErrTempFile);
				}
			}
		}
	}
}
