using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace VTradeBoss.Tests
{
    /// <summary>Drives the forms as a person would: reads their private parts and pumps their messages.</summary>
    public static class Ui
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A field or property of obj (or of its base classes), by name.</summary>
        public static T Get<T>(object obj, string name)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(obj);
                var p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null) return (T)p.GetValue(obj);
            }
            throw new MissingMemberException(obj.GetType().Name, name);
        }

        /// <summary>Sets a field of obj (or of its base classes), by name; also the field behind an event.</summary>
        public static void Set(object obj, string name, object value)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(obj, value); return; }
            }
            throw new MissingMemberException(obj.GetType().Name, name);
        }

        /// <summary>Calls a method of obj (or of its base classes), by name.</summary>
        public static object Call(object obj, string name, params object[] args)
        {
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(obj, args);
            }
            throw new MissingMethodException(obj.GetType().Name, name);
        }

        /// <summary>Paints the form as its OnPaint does, so that its parts know where they are.</summary>
        public static void Draw(Form f)
        {
            using (var b = new Bitmap(f.Width, f.Height))
            using (var g = Graphics.FromImage(b))
                Call(f, "AddBackground", g);
        }

        /// <summary>Pumps the message loop until the condition holds; false after the timeout.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Once a form of type T is open (for example a modal dialog), runs the action on it.</summary>
        public static void WhenOpen<T>(Action<T> action) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next folder dialog with the folder, by OK or Cancel. Under Mono a CommonDialog
        /// shows a form of its own (nested in CommonDialog) whose owner is the dialog.
        /// </summary>
        public static void WhenFolderDialog(string folder, bool ok = true)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog));
                if (form == null) return;
                timer.Dispose();
                var dialog = Get<FolderBrowserDialog>(form, "owner");
                dialog.SelectedPath = folder;
                Get<Button>(dialog, ok ? "okButton" : "cancelButton").PerformClick();
            };
            timer.Start();
        }
    }
}
