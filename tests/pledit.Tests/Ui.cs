using System;
using System.Collections.Concurrent;
using System.Linq;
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
        private static BlockingCollection<System.Action> queue;
        private static readonly System.Collections.Generic.List<Func<Form, bool>> answers = new System.Collections.Generic.List<Func<Form, bool>>();
        private static System.Windows.Forms.Timer driver;

        static Ui()
        {
            StartUiThread();
        }

        private static void StartUiThread()
        {
            BlockingCollection<System.Action> own = queue = new BlockingCollection<System.Action>();
            Thread t = new Thread(() =>
            {
                // An exception in the message loop ends the test instead of waiting on its dialog.
                Application.ThreadException += (s, e) =>
                {
                    loopError = loopError ?? e.Exception;
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal) f.Close();
                };
                driver = new System.Windows.Forms.Timer { Interval = 50 };
                driver.Tick += (s, e) => AnswerOpenDialogs();
                driver.Start();
                foreach (System.Action a in own.GetConsumingEnumerable()) a();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        private static Exception loopError;
        private static bool hung;

        /// <summary>Runs body on the UI thread and rethrows what it throws.</summary>
        public static void Run(System.Action body)
        {
            // A body that hung keeps its forms on the old thread; the tests after it fail at once.
            if (hung) throw new TimeoutException("an earlier test's UI body did not finish");
            Exception error = null;
            loopError = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { body(); } catch (Exception ex) { error = ex; }
                    finally
                    {
                        error = loopError ?? error;
                        lock (answers) answers.Clear();
                        // Forms a test left open would be taken for the next test's dialogs.
                        foreach (Form f in new System.Collections.Generic.List<Form>(Application.OpenForms.Cast<Form>()))
                        {
                            try { f.Dispose(); } catch (Exception) { }
                        }
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromMinutes(3)))
                {
                    hung = true;
                    throw new TimeoutException("UI body did not finish");
                }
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

        /// <summary>
        /// The next message box the program shows is answered with reply (e.g. Yes to a Yes/No
        /// question) instead of OK; its text goes to Messages as well.
        /// </summary>
        public static void Reply(DialogResult reply)
        {
            lock (answers) answers.Add(f =>
            {
                if (f.GetType().FullName != "System.Windows.Forms.MessageBox+MessageBoxForm" || !f.Visible) return false;
                Messages.Add(Field<string>(f, "msgbox_text") ?? f.Text);
                f.DialogResult = reply;
                f.Close();
                return true;
            });
        }

        /// <summary>
        /// Like Answer, for the framework's own dialog forms that a test cannot name as a type
        /// (e.g. Mono's file dialog form): the next open form whose type name is typeName.
        /// </summary>
        public static void AnswerNamed(string typeName, Action<Form> fill)
        {
            lock (answers) answers.Add(f => { if (f.GetType().Name != typeName || !f.Visible) return false; fill(f); return true; });
        }

        /// <summary>
        /// As Answer, for a form whose Load runs the work (and may open its own progress dialog):
        /// fill is handed the form only once Load is over and the form is shown (Mono's
        /// shown_raised), since a close during Load is lost.
        /// </summary>
        public static void AnswerShown<T>(Action<T> fill) where T : Form
        {
            lock (answers) answers.Add(f => { if (!(f is T) || !f.Visible || !Field<bool>(f, "shown_raised")) return false; fill((T)f); return true; });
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
