/*
 * Carries a module and a network action as event data; the constructor sets both once, with no
 * null checks, and the getters only read them back.
 */
using System;

namespace Seldelio.Valmemex.Framework
{
    public class NetworkActionEventArgs : EventArgs
    {
        private Modul modul;
        private NetworkAction networkAction;

        public Modul Module
        {
            get { return modul; }
        }

        public NetworkAction NetworkAction
        {
            get { return networkAction; }
        }

        public NetworkActionEventArgs(Modul modul, NetworkAction networkAction)
        {
            this.modul = modul;
            this.networkAction = networkAction;
        }
    }
}
