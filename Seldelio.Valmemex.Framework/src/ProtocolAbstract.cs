/*
 * Defines what each protocol provides on top of a settable transport. It opens and closes, reports
 * its open state and name, explores node ids, reads and writes parameters by node and tag, and
 * sends module commands.
 */
namespace Seldelio.Valmemex.Framework
{
    public abstract class ProtocolAbstract
    {
        /// <summary>
        /// These delegate types are for subclasses. They identify a parameter by number and type
        /// but take no node id.
        /// </summary>
        protected delegate string ReadParameterHandler(uint parameterNumber, ParameterType parameterType);
        protected delegate void WriteParameterHandler(uint parameterNumber, ParameterType parameterType, string value);
        
        private TransportAbstract transport;

        public TransportAbstract Transport
        {
            get { return transport; }
            set { transport = value; }
        }

        public abstract bool IsOpen { get; }

        public abstract string Name { get; }

        public abstract void Open();

        public abstract void Close();

        public abstract int[] Explore();

        public abstract string ReadParameter(int nodeId, uint tag, ParameterType parameterType);

        public abstract void WriteParameter(int nodeId, uint tag, ParameterType parameterType, string value);

        public abstract string SendCommand(int nodeId, ModuleCommand command);
    }
}
