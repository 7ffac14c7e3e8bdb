/*
 * Answers framework requests routed through Request, which dispatches on the command and writes a
 * Result, and on success a Payload, back into the same event args. RequestNetwork builds a single
 * network on first use, pairing an RS232 transport with an EIASCII protocol and registering both
 * by name. Later calls return that first network. ExploreNetwork takes the network from the
 * payload and replaces the payload with the explored module list. Exploration errors are shown in
 * a message box instead of being thrown, and surface as a Failed result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace Seldelio.Valmemex.Framework
{
    public class NetworkManager
    {
        private ArrayList networks = new ArrayList(); // of Network
        private ProtocolDictionary protocols = new ProtocolDictionary(); // of ProtocolAbstract
        private TransportDictionary transports = new TransportDictionary(); // of TransportAbstract


        public NetworkManager()
        {
        }

        /// <summary>
        /// Returns null when exploration throws, after showing the exception message, and callers
        /// treat null as failure.
        /// </summary>
        public IList Explore(Network network)
        {
            if (network == null) throw new ArgumentNullException("network");
            IList mods = null;
            try
            {
                mods = network.Explore();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return mods;
        }

        #region NetworkManager-Methods to handle Framework-Requests
        private void RequestNetwork(FrameworkEventArgs args)
        {
            Network network = null;
            // Only the first call creates and registers anything. Later calls reuse networks[0],
            // so each dictionary holds one entry.
            if (networks.Count < 1)
            {
                TransportAbstract t = new RS232();
                ProtocolAbstract p = new EIASCII();

                transports.Add(t.Name, t);
                protocols.Add(p.Name, p);
                network = new Network(0, p, t);
                networks.Add(network);
            }
            else
                network = networks[0] as Network;

            if (network != null)
            {
                args.Payload = network;
                args.Result = Result.Success;
            }
            else
                args.Result = Result.Failed;
        }

        private void ExploreNetwork(FrameworkEventArgs args)
        {
            // A missing or non-Network payload yields null, and Explore then throws
            // ArgumentNullException, which this method does not catch.
            Network network = args.Payload as Network;
            IList mods = Explore(network);
            if (mods != null)
            {
                args.Payload = mods;
                args.Result = Result.Success;
            }
            else
                args.Result = Result.Failed;
        }
        #endregion

        internal void Request(object sender, EventArgs e)
        {
            FrameworkEventArgs args = e as FrameworkEventArgs;
            // Events whose args are not FrameworkEventArgs are left untouched.
            if (args == null) return;
            switch (args.Command)
            {
                case Command.RequestNetwork:
                    RequestNetwork(args);
                    break;
                case Command.ExploreNetwork:
                    ExploreNetwork(args);
                    break;
                default:
                    // Unknown commands are marked Ignored, which keeps them distinct from Failed.
                    args.Result = Result.Ignored;
                    break;
            }
        }
    }
}
