/*
 * Compiles C or C++ source with cl.exe, invoked by bare name, into an executable in the temp
 * folder, and turns cl's console output into CompileError entries. ExecuteCompile writes the
 * source to a temp file and runs cl with its output captured to files. TrimBOM then strips three
 * leading bytes from the captured output, and ParseOutput decides success and collects errors. The
 * temporary source, the capture files and the .obj that cl leaves in the current directory are
 * removed whatever the outcome.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.CodeDom.Compiler;

namespace CyviRen.GalsaVia {
	public class CPPCompilerService : ICompilerService {
		public CPPCompilerService() {
		}

		/// <summary>
		/// Drops the first three bytes of the file unconditionally; files shorter than four bytes
		/// are left untouched.
		/// </summary>
		private void TrimBOM(string filename) {
			//Remove Unicode CompilerError of BOM(Byte Order Mark) from cl.exe
			byte[] body = null;
			long fileSize = 0;
			using (Stream stream = File.OpenRead(filename)) {
				fileSize = stream.Length;
				if (fileSize < 4) {
					return;
				}
				body = new byte[fileSize];
				// The first read consumes the three skipped bytes, and the second overwrites the
				// buffer from index 0 with the rest, so a 10-byte file leaves 7 bytes.
				stream.Read(body, 0, 3);
				fileSize -= 3;
				stream.Read(body, 0, (int)fileSize);
			}
			if (body != null && fileSize > 0) {
				using (Stream stream = File.OpenWrite(filename)) {
					//Write filestrem without BOM
					stream.Write(body, 0, (int)fileSize);
					// OpenWrite does not truncate, so the length is cut back to remove the old
					// tail.
					stream.SetLength(fileSize);
				}
			}
		}
		/// <summary>
		/// Output is read in the system ANSI code page. Fewer than four lines means failure,
		/// exactly four means success, and each further line becomes one error.
		/// </summary>
		private bool ParseOutput(string filename) {
			using (StreamReader stream = new StreamReader(filename, Encoding.Default)) {
				int i = 0;
				for (i = 0; i < 4; i++) {
					if (stream.ReadLine() == null) {
						return false;
					}
				}

				string line = stream.ReadLine();
				if (line == null) {
					return true;
				}

				ArrayList compileErrorArrayList = new ArrayList();
				do {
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
			lastIndex = error.IndexOf(")");
			if (lastIndex == -1) {
				return compileError;
			}
			// For "x.tmp(12) : error C2065: ..." the line is 12 and the message starts at "error",
			// two characters past the colon; the column stays -1. A non-numeric line throws, and
			// ExecuteCompile's catch reports that as a single error.
			compileError.Line = int.Parse(error.Substring(0, lastIndex));
			error = error.Substring(lastIndex + 1);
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
				using (StreamWriter streamWriter = new StreamWriter(sourceFilename, false, Encoding.Default)) {
					streamWriter.Write(sourceCode);
				}
				TempFileCollection tempFiles = new TempFileCollection();
				// /Tp compiles the .tmp source as C++ whatever its extension, and /Fe sets the
				// executable path.
				Executor.ExecWaitWithCapture("cl.exe /nologo /W0 /Fe\"" + targetPath + "\" /Tp\"" + sourceFilename + "\"", 
					tempFiles, ref stdOutTempFile, ref stdErrTempFile);

				TrimBOM(stdOutTempFile);	//Remove BOM problem.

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
				// cl writes the object file into the current directory under the source file's
				// base name.
				string objFileName = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + 
					Path.GetFileNameWithoutExtension(sourceFilename) + ".obj";
				if (File.Exists(objFileName)) {
					File.Delete(objFileName);
				}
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
