using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using CyviRen.GalsaVia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalsaVia.Tests {
	/// <summary>
	/// Drives MainForm as the program joins it: built with command-line arguments, its private handlers
	/// called by reflection as a menu click, key or toolbar button would.
	/// </summary>
	/// <summary>Each test starts clean: a test that failed half-way leaves no window or answer behind.</summary>
	public abstract class AppTest {
		protected AppTest() {
			App.Reset();
		}
	}

	public static class App {
		public static readonly string ConfigDir;
		public static readonly string StubsDir;
		static readonly System.Collections.Generic.List<Timer> answers = new System.Collections.Generic.List<Timer>();

		static App() {
			// Every test run gets its own settings folder, whatever the caller's environment says.
			string home = Path.Combine(Path.GetTempPath(), "galsavia-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
			ConfigDir = Path.Combine(Path.Combine(home, ".CyviRen"), AssemblyUtility.ApplicationName) + Path.DirectorySeparatorChar;
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs"))) {
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			}
			StubsDir = Path.Combine(dir, "stubs");
			// cl.exe's stand-in is found through PATH, as the README's start command puts it.
			Environment.SetEnvironmentVariable("PATH", StubsDir + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
		}

		/// <summary>Starts the program as its command line would, and shows the window.</summary>
		public static MainForm Start(params string[] args) {
			MainForm form = new MainForm(args);
			form.Show();
			Application.DoEvents();
			return form;
		}

		public static void Reset() {
			foreach (Timer timer in answers) {
				timer.Dispose();
			}
			answers.Clear();
			foreach (Form open in new System.Collections.ArrayList(Application.OpenForms)) {
				open.Dispose();
			}
		}

		/// <summary>
		/// Answers the next modal dialog or message box: act sees it first, then it closes with result.
		/// </summary>
		public static void Answer(DialogResult result, Action<Form> act = null) {
			Timer timer = new Timer();
			answers.Add(timer);
			timer.Interval = 50;
			timer.Tick += delegate {
				foreach (Form form in Application.OpenForms) {
					if (form.Modal) {
						answers.Remove(timer);
						timer.Dispose();
						if (act != null) {
							act(form);
						}
						form.DialogResult = result;
						return;
					}
				}
			};
			timer.Start();
		}

		public static object Call(object target, string name, params object[] args) {
			Type type = target as Type ?? target.GetType();
			MethodInfo method = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
				.First(m => m.Name == name && m.GetParameters().Length == args.Length
					&& m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(b => b));
			try {
				return method.Invoke(target is Type ? null : target, args);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}

		/// <summary>A menu item's Click handler, as a click calls it.</summary>
		public static void Click(MainForm form, string handler) {
			Call(form, handler, null, EventArgs.Empty);
		}

		/// <summary>
		/// A key pressed in a control: command keys and menu shortcuts first, as WinForms routes them, then
		/// KeyDown, for a character KeyPress, and KeyUp.
		/// </summary>
		public static void Key(Control control, Keys keyData, char typed = '\0') {
			Message message = new Message();
			object[] args = new object[] { message, keyData };
			MethodInfo processCmdKey = typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
			if ((bool)processCmdKey.Invoke(control, args)) {
				return;
			}
			KeyEventArgs e = new KeyEventArgs(keyData);
			Call(control, "OnKeyDown", e);
			if (typed != '\0' && !e.SuppressKeyPress) {
				Call(control, "OnKeyPress", new KeyPressEventArgs(typed));
			}
			Call(control, "OnKeyUp", new KeyEventArgs(keyData));
		}

		/// <summary>Every text a form shows: its controls' texts and its own string fields (a message box's text).</summary>
		public static string Texts(Form form) {
			StringBuilder texts = new StringBuilder(form.Text);
			for (Type type = form.GetType(); type != typeof(Form); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue(form);
					if (value is string || value is Control) {
						texts.Append("|").Append(value is Control ? ((Control)value).Text : value);
					}
				}
			}
			return texts.ToString();
		}

		public static T Field<T>(object target, string name) {
			Type type = target.GetType();
			FieldInfo field = null;
			for (; field == null && type != null; type = type.BaseType) {
				field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			}
			return (T)field.GetValue(target);
		}

		/// <summary>The submenu item with that caption, or null.</summary>
		public static MenuItem FindItem(MenuItem menu, string text) {
			foreach (MenuItem item in menu.MenuItems) {
				if (item.Text == text) {
					return item;
				}
			}
			return null;
		}

		public static object[] ToArray(System.Collections.ICollection collection) {
			object[] items = new object[collection.Count];
			collection.CopyTo(items, 0);
			return items;
		}

		public static TextEditorControl Editor(MainForm form) {
			return (TextEditorControl)Call(form, "GetCurrentTextEditorControl");
		}

		public static TabControl Tabs(MainForm form) {
			return Field<TabControl>(form, "tabControl");
		}

		public static string StatusText(MainForm form, string panel) {
			return Field<StatusBarPanel>(form, panel).Text;
		}

		/// <summary>Quits through ファイル > の終了; a modified tab's prompt must be answered first.</summary>
		public static void Quit(MainForm form) {
			Click(form, "menuItemFileQuit_Click");
			form.Dispose();
		}

		public static string TempDir() {
			string dir = Path.Combine(Path.GetTempPath(), "galsavia-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string WriteFile(string dir, string name, string text) {
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, text);
			return path;
		}
	}
}
