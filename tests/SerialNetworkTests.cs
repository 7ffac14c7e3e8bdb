/*
 * Runs the EIASCII serial protocol against an instrument process over a pseudo-terminal pair, and
 * checks the main window's network pane. EiasciiInstrumentFixture starts start.sh through bash,
 * with the pty base path in VALMEMEX_TTY, once for the test class and stops it in Dispose; Restart
 * stops it and starts it again with new arguments. NetworkOn builds a Network with EIASCII over
 * RS232 after pointing RS232Settings at the wanted port, then restores the previous setting. The
 * tests explore the single module, read and write parameters through small IParameter and
 * IMessenger classes, and check that timeouts close the port. They also drive the NetworkForm's
 * handlers and the container's RequestNetwork and ExploreNetwork commands.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Seldelio.Valmemex.Framework;
using Seldelio.Valmemex.Framework.Network2;
using Xunit;

namespace Seldelio.Valmemex.Tests
{
    /// <summary>
    /// Starts the EIASCII instrument stand-in (stubs/EiasciiInstrument/start.sh) on a pty pair of
    /// this run's own, and stops it afterwards.
    /// </summary>
    public class EiasciiInstrumentFixture : IDisposable
    {
        /// <summary>
        /// The process Id in the path keeps two runs on one machine from sharing a pty pair; "A" is
        /// appended for the host's end, and the log is named after this base.
        /// </summary>
        private readonly string ttyBase = "/tmp/valmemex-test" + Process.GetCurrentProcess().Id + "-tty";
        private readonly string script;

        /// <summary>The host's end of the pair.</summary>
        public string Port { get { return ttyBase + "A"; } }

        public EiasciiInstrumentFixture()
        {
            // The tests are built into tests/bin/Debug/net48 (the runner may run a shadow copy);
            // the repository root is four folders up.
            string built = new Uri(typeof(EiasciiInstrumentFixture).Assembly.CodeBase).LocalPath;
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(built), "..", "..", "..", ".."));
            script = Path.Combine(root, "stubs", "EiasciiInstrument", "start.sh");
            // An empty argument starts the instrument with its defaults; a failure throws from the
            // constructor, and every test in the class then fails.
            Run("");
        }

        /// <summary>Starts the instrument again with these arguments (see start.sh).</summary>
        public void Restart(string arguments)
        {
            // Stops the running instance before starting again; Restart("") is used afterwards to
            // bring back the default instrument for later tests.
            Run("stop");
            Run(arguments);
        }

        private void Run(string argument)
        {
            // The script path is quoted so that a path containing spaces stays one argument to
            // bash.
            ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + script + "\" " + argument);
            info.UseShellExecute = false;
            info.EnvironmentVariables["VALMEMEX_TTY"] = ttyBase;
            using (Process p = Process.Start(info))
            {
                // Waits up to 90000 ms (90 seconds); a timeout and a non-zero exit code both
                // throw, naming the log file next to the pty base.
                if (!p.WaitForExit(90000) || p.ExitCode != 0)
                    throw new InvalidOperationException("start.sh " + argument + " failed, see " + ttyBase + ".log");
            }
        }

        public void Dispose()
        {
            Run("stop");
        }
    }

    [Collection("MainWindow")]
    public class SerialNetworkTests : IClassFixture<EiasciiInstrumentFixture>
    {
        private readonly MainWindowFixture main;
        private readonly EiasciiInstrumentFixture instrument;

        public SerialNetworkTests(MainWindowFixture main, EiasciiInstrumentFixture instrument)
        {
            this.main = main;
            this.instrument = instrument;
        }

        /// <summary>
        /// Minimal IParameter: Tag picks the instrument parameter, Value holds the text written or
        /// read back, and Name is built from the tag, so tag 1 gives "P1".
        /// </summary>
        private class Parameter : IParameter
        {
            public Parameter(ushort tag, ParameterType type, string value)
            {
                Tag = tag;
                ParameterType = type;
                Value = value;
            }

            public ParameterType ParameterType { get; private set; }
            public string Name { get { return "P" + Tag; } }
            public string FullName { get { return Name; } }
            public string Value { get; set; }
            public ushort Tag { get; private set; }
        }

        /// <summary>
        /// Minimal IMessenger that only holds what the parameter-set calls put into it; the tests
        /// never read it.
        /// </summary>
        private class Messenger : IMessenger
        {
            public string Title { get; set; }
            public string Message { get; set; }
            public int Value { get; set; }
        }

        private static Network NetworkOn(string port)
        {
            // RS232 takes port name and baud rate from the settings when it is made.
            string savedPort = RS232Settings.Default.PortName;
            // Restored in finally so that later users of RS232Settings.Default see the previous
            // port name even if construction throws.
            RS232Settings.Default.PortName = port;
            try
            {
                return new Network(0, new EIASCII(), new RS232());
            }
            finally
            {
                RS232Settings.Default.PortName = savedPort;
            }
        }

        [Fact]
        public void ModulReadsAndWritesTheInstrumentsParametersAndReportsItsErrors()
        {
            using (Network network = NetworkOn(instrument.Port))
            {
                // Explore should find exactly one module, node 0, named "690 v1.2" from the
                // instrument's family and version.
                Modul modul = Assert.IsType<Modul>(Assert.Single(network.Explore()));
                Assert.Equal(0, modul.NodeId);
                Assert.Equal("690 v1.2", modul.Name);

                Parameter real = new Parameter(1, ParameterType.Real, null);
                modul.ReadParameter(real, null);
                Assert.Equal("12.5", real.Value);
                // The value is written, cleared and then read, so "42" can only come back from the
                // instrument.
                Parameter integer = new Parameter(2, ParameterType.Int, "42");
                modul.WriteParameter(integer, null);
                integer.Value = null;
                modul.ReadParameter(integer, null);
                Assert.Equal("42", integer.Value);

                // An unknown tag: EOT on the read, NAK on the write; the EE read gives the reason.
                Parameter unknown = new Parameter(99, ParameterType.Real, "1");
                Assert.Equal("Error reported: 'Invalid Mnemonic'.", Assert.Throws<ProtocolException>(() => modul.ReadParameter(unknown, null)).Message);
                Assert.Equal("Error reported: 'Invalid Mnemonic'.", Assert.Throws<ProtocolException>(() => modul.WriteParameter(unknown, null)).Message);
            }

            // An 890 reports its family padded like the others and is read through *0/#0.
            instrument.Restart("family=0890");
            try
            {
                using (Network network = NetworkOn(instrument.Port))
                {
                    Modul modul = Assert.IsType<Modul>(Assert.Single(network.Explore()));
                    Assert.Equal("890 v1.2", modul.Name);
                    Parameter real = new Parameter(1, ParameterType.Real, null);
                    modul.ReadParameter(real, null);
                    Assert.Equal("12.5", real.Value);
                }
            }
            finally
            {
                // The defaults come back even if an assert fails, because the fixture is shared
                // with the other tests of this class.
                instrument.Restart("");
            }
        }

        [Fact]
        public void AParameterSetThatTimesOutLeavesThePortClosed()
        {
            // A cable to nothing: the other end of the pair is never read.
            string silent = instrument.Port + "-silent";
            // socat creates the pair, with its ends linked at these two paths; it is killed in
            // finally.
            using (Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + silent + " pty,raw,echo=0,link=" + silent + "B"))
            {
                // Polls up to 50 times at 100 ms, five seconds in all, for the link to appear; the
                // loop ends without an error if it never does.
                for (int i = 0; i < 50 && !File.Exists(silent); i++)
                    System.Threading.Thread.Sleep(100);
                try
                {
                    using (Network network = NetworkOn(silent))
                    {
                        // Built directly for node 0, with no explore step.
                        Modul modul = new Modul(network, 0);
                        Parameter[] set = { new Parameter(1, ParameterType.Real, "1") };
                        // The transport's private port field is read so the test can check its
                        // state after each failure.
                        System.IO.Ports.SerialPort port = MainWindowFixture.Field<System.IO.Ports.SerialPort>(network.Transport, "port");
                        Assert.Throws<TimeoutException>(() => modul.ReadParameterSet(set, new Messenger()));
                        // After each TimeoutException the port is expected to be closed, for a
                        // parameter-set read and write alike.
                        Assert.False(port.IsOpen);
                        Assert.Throws<TimeoutException>(() => modul.WriteParameterSet(set, new Messenger()));
                        Assert.False(port.IsOpen);
                    }
                }
                finally
                {
                    socat.Kill();
                }
            }
        }

        [Fact]
        public void NetworkPaneConfiguresThePortAndExploresAndPluginsGetTheSameModule()
        {
            // These are set on the UI thread and used by the later steps and by the finally block.
            ToolStripMenuItem viewItem = null;
            NetworkForm form = null;
            TreeNode networkNode = null;
            main.Ui(() =>
            {
                // The View menu entry whose Tag is the NetworkForm; each click toggles the pane,
                // as the visibility asserts before and after it and the finally block show.
                viewItem = MainWindowFixture.Field<ToolStripMenuItem>(main.Form, "viewToolStripMenuItem").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Tag is NetworkForm);
                form = (NetworkForm)viewItem.Tag;
                Assert.False(form.Visible);
                viewItem.PerformClick();
                Assert.True(form.Visible);
                TreeView tree = MainWindowFixture.Field<TreeView>(form, "treeView");
                // The first child of the first root node is the network node; it is selected
                // because the handlers below are called with no sender or event data.
                networkNode = tree.Nodes[0].Nodes[0];
                tree.SelectedNode = networkNode;
            });

            // Double-click opens the RS232 dialog; a message box (a failed explore) is closed.
            string shownPort = null, newPort = instrument.Port;
            // newPort is read each time the dialog opens, so changing it before the second
            // double-click changes the port that is entered.
            main.AnswerDialogs(f =>
            {
                RS232Form dialog = f as RS232Form;
                if (dialog == null)
                    return DialogResult.OK;
                shownPort = dialog.PortName;
                dialog.PortName = newPort;
                return DialogResult.OK;
            });
            try
            {
                main.Ui(() => MainWindowFixture.Call(form, "treeView_NodeMouseDoubleClick", null, null));
                // The port shown first is kept so the second double-click can restore it.
                string savedPort = shownPort;

                main.Ui(() =>
                {
                    // Explore is called directly on the form; one child node named after the found
                    // module is expected.
                    MainWindowFixture.Call(form, "actionExplore_Execute", null, EventArgs.Empty);
                    Assert.Equal("690 v1.2", Assert.Single(networkNode.Nodes.Cast<TreeNode>()).Text);

                    PluginContainer container = MainWindowFixture.Field<PluginContainer>(main.Form, "pluginContainer");
                    FrameworkEventArgs args = new FrameworkEventArgs(Command.RequestNetwork);
                    // RequestNetwork through the container returns the same object the tree node
                    // holds in Tag, and ExploreNetwork with that network as payload returns a list
                    // holding the one module.
                    container.Request(this, args);
                    Assert.Equal(Result.Success, args.Result);
                    Assert.Same(networkNode.Tag, args.Payload);
                    args = new FrameworkEventArgs(Command.ExploreNetwork, args.Payload);
                    container.Request(this, args);
                    Assert.Equal(Result.Success, args.Result);
                    Assert.Equal("690 v1.2", Assert.IsType<Modul>(Assert.Single((IList)args.Payload)).Name);
                });

                // The changed port name is kept: the dialog shows it again (and gets the old one back).
                newPort = savedPort;
                main.Ui(() => MainWindowFixture.Call(form, "treeView_NodeMouseDoubleClick", null, null));
                Assert.Equal(instrument.Port, shownPort);
            }
            finally
            {
                main.AnswerDialogs(null);
                main.Ui(() =>
                {
                    // Removes the explored nodes and hides the pane if it is still shown, so the
                    // shared window is left as it was found.
                    networkNode.Nodes.Clear();
                    if (form.Visible)
                        viewItem.PerformClick();
                });
            }
        }
    }
}
