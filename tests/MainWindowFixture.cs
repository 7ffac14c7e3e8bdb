using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Xunit;

// One main window for the whole run: the host registers one plug-in container per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// Starts the program's main window as Main does (Application.Run on an STA thread of its
    /// own), with a project file that does not exist, and runs test steps on that thread.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        private Func<Form, DialogResult?> dialogAnswer;

        public FrameworkForm Form { get; private set; }

        /// <summary>The project file given at the start, and the message that answered it.</summary>
        public readonly string MissingProject = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pep");
        public string StartMessage { get; private set; }

        public MainWindowFixture()
        {
            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer();
                dialogs.Interval = 200;
                dialogs.Tick += (s, e) => AnswerOpenDialogs();
                dialogs.Start();
                // The message box is answered after it has been open a second, as a person reads it.
                int ticks = 0;
                AnswerDialogs(f =>
                {
                    StartMessage = Field<string>(f, "msgbox_text");
                    return ++ticks > 5 ? DialogResult.OK : (DialogResult?)null;
                });
                Form = new FrameworkForm(new[] { MissingProject });
                AnswerDialogs(null);
                Form.Load += (s, e) => loaded.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!loaded.WaitOne(120000))
                throw new TimeoutException("main window did not load");
        }

        /// <summary>Runs a step on the window's thread and returns its result.</summary>
        public T Ui<T>(Func<T> step)
        {
            return (T)Form.Invoke(step);
        }

        public void Ui(Action step)
        {
            Form.Invoke(step);
        }

        /// <summary>
        /// Answers the modal dialogs (message boxes, file dialogs) that open while a step runs: the
        /// function gets each open dialog and gives the result to close it with, or null to leave it.
        /// </summary>
        public void AnswerDialogs(Func<Form, DialogResult?> answer)
        {
            dialogAnswer = answer;
        }

        private void AnswerOpenDialogs()
        {
            if (dialogAnswer == null)
                return;
            foreach (Form f in Application.OpenForms)
            {
                if (f == Form || !f.Modal)
                    continue;
                DialogResult? result = dialogAnswer(f);
                if (result.HasValue)
                {
                    f.DialogResult = result.Value;
                    return;
                }
            }
        }

        /// <summary>The file name box of a file dialog (an editable ComboBox), or null.</summary>
        public static ComboBox NameBox(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                ComboBox box = child as ComboBox;
                if (box != null && box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown)
                    return box;
                box = NameBox(child);
                if (box != null)
                    return box;
            }
            return null;
        }

        /// <summary>
        /// Clicks a file dialog's accept button, unless Mono's thumbnail thread of its file view
        /// holds its lock while it waits for this thread: closing takes that lock, so the click
        /// would never end. The caller tries again on a later tick.
        /// </summary>
        public static void Accept(Form dialog)
        {
            Control view = dialog.Controls.Cast<Control>().FirstOrDefault(c => c.GetType().Name == "MWFFileView");
            object creator = view == null ? null : Field<object>(view, "thumbCreator");
            object thumbnails = creator == null ? new object() : Field<object>(creator, "lockobject");
            if (!Monitor.TryEnter(thumbnails))
                return;
            try
            {
                ((Button)dialog.AcceptButton).PerformClick();
            }
            finally
            {
                Monitor.Exit(thumbnails);
            }
        }

        /// <summary>Reads a private field of the program's objects, e.g. the main window's panes.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Calls a private method of the program's objects, e.g. a menu handler.</summary>
        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        public void Dispose()
        {
        }
    }

    [CollectionDefinition("MainWindow")]
    public class MainWindowCollection : ICollectionFixture<MainWindowFixture>
    {
    }
}
