// Stands in for the Windows user32 message calls FindWindow, SendMessage and PostMessage, which
// Mono does not have. A window is looked up among the open forms by its caption; a message is
// handed to that form on the form's own UI thread (SendMessage waits for it, PostMessage does not),
// so a worker thread can report to a progress form as it does on Windows. Application messages
// (WM_USER and above) go straight to DefWndProc, where Windows' WndProc passes them: Mono's own
// WndProc keeps some of those numbers (0x401-0x403) for its internal use.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Win32Messages
{
    public static class User32
    {
        const int WM_USER = 0x400;
        static readonly MethodInfo s_wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo s_defWndProc = typeof(Control).GetMethod("DefWndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>首个标题为 lpWindowName 的已打开窗体的句柄；找不到时为 0（类名不比较）。</summary>
        public static int FindWindow(string lpClassName, string lpWindowName)
        {
            // Mono lists a form in OpenForms only once it is shown, after its Load has started the
            // worker that calls this; the window exists already, so a moment is allowed for it.
            for (int tries = 0; tries < 200; tries++)
            {
                try
                {
                    for (int i = 0; i < Application.OpenForms.Count; i++)
                    {
                        Form f = Application.OpenForms[i];
                        if (f != null && f.IsHandleCreated && !f.IsDisposed && (lpWindowName == null || f.Text == lpWindowName))
                            return f.Handle.ToInt32();
                    }
                }
                catch (ArgumentOutOfRangeException) { }
                catch (InvalidOperationException) { }
                System.Threading.Thread.Sleep(10);
            }
            return 0;
        }

        /// <summary>在窗体的界面线程上处理消息，处理完后返回 Message.Result。</summary>
        public static IntPtr SendMessage(int hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control c = Target(new IntPtr(hWnd));
            if (c == null) return IntPtr.Zero;
            Func<IntPtr> call = () => Deliver(c, Message.Create(c.Handle, msg, wParam, lParam));
            return OnOwnThread(c) ? call() : (IntPtr)c.EndInvoke(c.BeginInvoke(call));
        }

        // Mono records the thread that owns a window a moment after the window is made, and the
        // form's Load may start the worker before that; till then InvokeRequired (and Invoke) take
        // any thread for the owner.
        static readonly FieldInfo s_ownerThread = typeof(Control).GetField("creator_thread", BindingFlags.Instance | BindingFlags.NonPublic);
        static bool OnOwnThread(Control c) => !c.InvokeRequired && (s_ownerThread == null || s_ownerThread.GetValue(c) != null);

        /// <summary>把消息排入窗体界面线程后立即返回。</summary>
        public static void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            Control c = Target(hWnd);
            if (c == null) return;
            IntPtr h = c.Handle;
            c.BeginInvoke((MethodInvoker)delegate { Deliver(c, Message.Create(h, msg, new IntPtr(wParam), new IntPtr(lParam))); });
        }

        static Control Target(IntPtr hWnd)
        {
            Control c = Control.FromHandle(hWnd);
            return c == null || c.IsDisposed || !c.IsHandleCreated ? null : c;
        }

        static IntPtr Deliver(Control c, Message m)
        {
            if (c.IsDisposed) return IntPtr.Zero;
            object[] args = { m };
            try { (m.Msg >= WM_USER ? s_defWndProc : s_wndProc).Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return ((Message)args[0]).Result;
        }
    }
}
