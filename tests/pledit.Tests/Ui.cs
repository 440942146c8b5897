using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pledit.Tests
{
    /// <summary>
    /// Runs test bodies on one long-lived STA thread, as the program runs on its UI thread, and
    /// answers the modal dialogs the program opens the way a user would.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<System.Action> queue = new BlockingCollection<System.Action>();
        private static readonly System.Collections.Generic.List<Func<Form, bool>> answers = new System.Collections.Generic.List<Func<Form, bool>>();
        private static System.Windows.Forms.Timer driver;

        static Ui()
        {
            Thread t = new Thread(() =>
            {
                driver = new System.Windows.Forms.Timer { Interval = 50 };
                driver.Tick += (s, e) => AnswerOpenDialogs();
                driver.Start();
                foreach (System.Action a in queue.GetConsumingEnumerable()) a();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>Runs body on the UI thread and rethrows what it throws.</summary>
        public static void Run(System.Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { body(); } catch (Exception ex) { error = ex; }
                    finally { lock (answers) answers.Clear(); done.Set(); }
                });
                if (!done.Wait(TimeSpan.FromMinutes(3))) throw new TimeoutException("UI body did not finish");
            }
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// The next open form of type T is handed to fill once (while its modal loop runs); fill
        /// sets what a user would type and closes it (a button's PerformClick).
        /// </summary>
        public static void Answer<T>(Action<T> fill) where T : Form
        {
            lock (answers) answers.Add(f => { if (!(f is T) || !f.Visible) return false; fill((T)f); return true; });
        }

        /// <summary>Message boxes the program showed, answered with OK.</summary>
        public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        private static void AnswerOpenDialogs()
        {
            foreach (Form f in Application.OpenForms)
            {
                Func<Form, bool> match = null;
                lock (answers)
                {
                    foreach (Func<Form, bool> a in answers) if (a(f)) { match = a; break; }
                    if (match != null) { answers.Remove(match); return; }
                }
                if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                {
                    Messages.Add(Field<string>(f, "msgbox_text") ?? f.Text);
                    f.DialogResult = DialogResult.OK;
                    f.Close();
                    return;
                }
            }
        }

        /// <summary>Pumps the message loop so that shown forms lay out and handle posted messages.</summary>
        public static void Pump(int times = 20)
        {
            for (int i = 0; i < times; i++) { Application.DoEvents(); Thread.Sleep(5); }
        }

        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (fi != null) return (T)fi.GetValue(o);
            }
            return default(T);
        }

        /// <summary>Calls a method of the program by name, public or not, as its menu handler does.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo mi = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try { return mi.Invoke(mi.IsStatic ? null : o, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }
    }
}
