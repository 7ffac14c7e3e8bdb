/*
 * Event data carrying a command, an optional payload and a result that starts as Result.None; all
 * three stay writable through public properties after construction.
 */
using System;

namespace Seldelio.Valmemex.Framework
{
    public class FrameworkEventArgs : EventArgs
    {
        private Result result = Result.None;
        private Command command = Command.None;
        private Object payload;

        public Result Result { get { return result; } set { result = value;  } }
        public Command Command { get { return command; } set { command = value; } }
        public object Payload { get { return payload; } set { payload = value;  } }

        /// <summary>
        /// Leaves the payload null and the result at Result.None.
        /// </summary>
        public FrameworkEventArgs(Command command)
        {
            this.command = command;
        }

        public FrameworkEventArgs(Command command,Object payload)
        {
            this.command = command;
            this.payload = payload;
        }
    }
}
