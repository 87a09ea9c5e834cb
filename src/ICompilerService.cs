/*
 * Defines the compile-then-run cycle shared by the C# and C++ compiler classes and picks one of
 * them by file extension. Compile deletes the previous executable and errors, lets the subclass
 * run its compiler, and treats success without an executable as failure. Execute runs the recorded
 * executable, and Dispose deletes it.
 */
using System;
using System.IO;

using System.CodeDom.Compiler;

namespace CyviRen.GalsaVia {
	public abstract class ICompilerService : IDisposable {
		private string targetFileName = null;
		private CompileError[] compileErrors = null;

		protected ICompilerService() {
		}

		public bool Compile(string sourceCode, string fileName) {
			if (fileName == null) {
				// A missing name falls back to the Japanese word for untitled, which becomes the
				// executable's base name.
				fileName = "無題";
			}
			DeleteTargetFile();

			CompileErrors = null;
			bool result = ExecuteCompile(sourceCode, fileName);
			if (result) {
				if (!File.Exists(TargetFileName)) {
					CompileError[] newCompileErrors = new CompileError[1];
					newCompileErrors[0] = new CompileError(-1, -1, "コンパイルに失敗しました");

					CompileErrors = newCompileErrors;
					return false;
				}
			}
			return result;
		}
		protected abstract bool ExecuteCompile(string sourceCode, string fileName);

		public virtual bool Execute(out string stdoutput) {
			stdoutput = null;

			if (TargetFileName == null) {
				return false;
			}
			try {
				using (System.Diagnostics.Process p = new System.Diagnostics.Process()) {
					p.StartInfo.FileName = TargetFileName;
					p.StartInfo.UseShellExecute = false;
					p.StartInfo.RedirectStandardOutput = true;
					p.StartInfo.CreateNoWindow = true;
					p.Start();

					// Output is read to the end before waiting, because waiting first can stall
					// once the child fills the pipe.
					stdoutput = p.StandardOutput.ReadToEnd();

					p.WaitForExit();

					return true;
				}
			} catch (Exception e) {
				stdoutput = e.ToString();
				return false;
			}
		}
		/// <summary>
		/// Clearing the name re-enters this method through the setter, which finds the file already
		/// gone and does nothing. A name whose file is already missing is kept.
		/// </summary>
		protected void DeleteTargetFile() {
			if (TargetFileName != null) {
				if (File.Exists(TargetFileName)) {
					File.Delete(TargetFileName);
					TargetFileName = null;
				}
			}
		}
		public virtual void Dispose() {
			DeleteTargetFile();
		}

		public static ICompilerService GetCompilerService(string ext) {
			switch (ext.ToLower()) {
			case ".cs":
				return new CSharpCompilerService();
			case ".c":
			case ".cpp":
				return new CPPCompilerService();
			}
			return null;
		}

		protected static string GetTempOutputFileName(string fileName) {
			// For "hello.cs" this gives the temp folder path followed by "hello.exe", with any
			// asterisks removed from the name.
			return Path.GetTempPath() + Path.GetFileNameWithoutExtension(fileName).Replace("*", "") + ".exe";
		}

		public CompileError[] CompileErrors {
			get {
				return compileErrors;
			}
			set {
				compileErrors = value;
			}
		}
		protected string TargetFileName {
			get {
				return targetFileName;
			}
			// Assigning a new name first deletes the executable of the previous one.
			set {
				DeleteTargetFile();
				targetFileName = value;
			}
		}
	}
}
