/*
 * Keeps one network's modules in touch with a protocol object, which receives the transport at
 * construction and is opened and closed around each operation. Clients subscribe to parameters of
 * modules, and the subscriptions are held in a two-level map from module to parameter to client
 * list. While that map is not empty, a timer polls every subscribed parameter and stores the value
 * it reads in the parameter. Single reads, writes, commands and module queries open the protocol,
 * do their work and close it in a finally block. Set reads and writes report progress and failures
 * through an IMessenger, and a TimeoutException aborts the whole set.
 */
using System;
using System.Timers;
using System.Collections;

namespace Seldelio.Valmemex.Framework
{
    #region Network class

	/// <summary>
	/// Network
	/// </summary>
    public class Network: IDisposable
	{
        #region Text

        /// <summary>
        /// Each id is passed with its text to PluginManager.GetMSGText when a set read or write
        /// reports failures, and the failure count is appended to the result.
        /// </summary>
        private const int TEXT_MSG_FailedReadParameters_ID = 180;
        private const string TEXT_MSG_FailedReadParameters = "Failed to read parameters:";
        private const int TEXT_MSG_FailedWriteParameters_ID = 181;
        private const string TEXT_MSG_FailedWriteParameters = "Failed to write parameters:";

        #endregion Text
 
        #region Fields

        /// <summary>
        /// The failure count is formatted with this en-US number format, so its digits do not
        /// depend on the machine's culture.
        /// </summary>
        private static System.Globalization.CultureInfo EnUsCI = new System.Globalization.CultureInfo("en-US");
        private static System.Globalization.NumberFormatInfo EnUsNFI = EnUsCI.NumberFormat;

        private int netId;
        /// <summary>
        /// Explore clears and refills this list and returns the same instance, so a list returned
        /// earlier changes on the next Explore.
        /// </summary>
        private ArrayList allModules = new ArrayList();
        /// <summary>
        /// Maps each Modul to a Hashtable, which maps each IParameter to an ArrayList of clients.
        /// It is also the lock object for every subscription change and for each polling tick.
        /// </summary>
        private Hashtable subscribedModulesMap = new Hashtable();
        private ProtocolAbstract protocol;

        /// <summary>
        /// DoSubscribe starts this timer and DoUnSubscribe stops it once the subscription map is
        /// empty.
        /// </summary>
        private Timer onlineTimer = new Timer();

        /// <summary>
        /// System.Timers.Timer raises this on a thread pool thread, so p.Value is set off the UI
        /// thread. A failed read is swallowed: the parameter keeps its previous value and is read
        /// again on the next tick. The maps are locked, so ticks do not overlap each other or a
        /// subscription change.
        /// </summary>
        private void onlineTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock(subscribedModulesMap)
            {
                // read online parameters
                foreach(Modul m in subscribedModulesMap.Keys)
                {
                    Hashtable parameterMap = subscribedModulesMap[m] as Hashtable;
                    foreach(IParameter p in parameterMap.Keys)
                    {
                        try
                        {
                            // The parameter's setter receives the value read with the module's
                            // NodeId and the parameter's Tag and ParameterType.
                            p.Value = protocol.ReadParameter(m.NodeId, p.Tag, p.ParameterType);
                        }
                        catch
                        { // do nothing
                        }
                    }
                }
            }
        }

        #endregion Fields
 
        #region Constructors

        /// <summary>
        /// The transport is stored only inside the protocol, and the Transport property reads it
        /// back from there. The timer is wired here but not started.
        /// </summary>
        public Network(int netId, ProtocolAbstract protocol, TransportAbstract transport)
        {
            if(protocol == null)
                throw new ArgumentNullException("protocol");
            if(transport == null)
                throw new ArgumentNullException("transport");

            this.netId = netId;
            this.protocol = protocol;
            this.protocol.Transport = transport;

            // IPC
            onlineTimer.Elapsed += new System.Timers.ElapsedEventHandler(onlineTimer_Elapsed);
            // System.Timers.Timer repeats by default, so once started a tick follows every 100 ms.
            onlineTimer.Interval = 100;
        }

        #endregion Constructors
 
        #region Methods

        /// <summary>
        /// Adds client to the client list of every parameter in parameterList for modul. A client
        /// is listed once per parameter, so one DoUnSubscribe takes it out.
        /// </summary>
        public void DoSubscribe(object client, Modul modul, ICollection parameterList)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");
            if(parameterList == null)
                throw new ArgumentNullException("parameterList");

            lock(subscribedModulesMap)
            {
                Hashtable parameterMap;

                // retrive exisiting parameterMap otherwise create a new one
                if(subscribedModulesMap.ContainsKey(modul))
                {
                    parameterMap = subscribedModulesMap[modul] as Hashtable;
                }
                else
                {
                    parameterMap = new Hashtable();
                    subscribedModulesMap.Add(modul, parameterMap);
                }

                // If parameterList is empty, the module is still kept with an empty parameter map,
                // and any later DoUnSubscribe call removes it.
                foreach(IParameter p in parameterList)
                {
                    // retrieve existing or create new client list
                    ArrayList clientlist;
                    if(parameterMap.ContainsKey(p))
                    {
                        clientlist = parameterMap[p] as ArrayList;
                    }
                    else
                    {
                        clientlist = new ArrayList();
                        parameterMap.Add(p, clientlist);
                    }
                    // add client
                    if(!clientlist.Contains(client))
                        clientlist.Add(client);
                }

                // start online communication
                if(subscribedModulesMap.Count > 0)
                {
                    protocol.Open();
                    onlineTimer.Start();
                }
            }
        }

        /// <summary>
        /// Takes the client off every parameter of every module, then drops parameters left with no
        /// clients and modules left with no parameters.
        /// </summary>
        public void DoUnSubscribe(object client)
        {
            lock(subscribedModulesMap)
            {
                // Removals are collected first and applied after the loops, because a Hashtable
                // cannot be changed while its keys are being enumerated.
                ArrayList emptyModules = new ArrayList();

                foreach(Modul m in subscribedModulesMap.Keys)
                {
                    ArrayList ParameterList = new ArrayList();

                    Hashtable ParameterMap = subscribedModulesMap[m] as Hashtable;
                    foreach(IParameter p in ParameterMap.Keys)
                    {
                        ArrayList clientlist = ParameterMap[p] as ArrayList;
                        clientlist.Remove(client);
                        if(clientlist.Count == 0)
                            ParameterList .Add(p);
                    }
            
                    // Emptied parameters are removed here, after enumeration of ParameterMap.Keys
                    // has finished.
                    foreach(IParameter p in ParameterList)
                        ParameterMap.Remove(p);

                    if(ParameterMap.Count == 0)
                        emptyModules.Add(m);
                }

                foreach(Modul m in emptyModules)
                    subscribedModulesMap.Remove(m);

                // stop online communication
                if(subscribedModulesMap.Count == 0)
                {
                    onlineTimer.Stop();
                    protocol.Close();
                }
            }
        }

        public void Subscribe(object client, Modul modul, ICollection parameterList)
        {
            DoSubscribe(client, modul, parameterList);
        }

        public void UnSubscribe(object client)
        {
            DoUnSubscribe(client);
        }

        /// <summary>
        /// Drops the client's subscriptions on all modules, not just modul, and then subscribes it
        /// to parameterList. The two calls take the lock separately, so if the client was the only
        /// subscriber, polling stops and the protocol closes and reopens in between.
        /// </summary>
        public void ReSubscribe(object client, Modul modul, ICollection parameterList)
        {
            DoUnSubscribe(client);
            DoSubscribe(client, modul, parameterList);
        }

        /// <summary>
        /// Each node id from the protocol becomes a Modul whose family, version and revision are
        /// filled in by GetModuleInfo, which opens and closes the protocol once per module. An
        /// exception ends the scan and propagates, leaving allModules with the modules found up to
        /// that point.
        /// </summary>
        public IList Explore()
        {
            allModules.Clear();

            // Each value in the returned array is passed to the Modul constructor together with
            // this network.
            int[] netRange = protocol.Explore();
            foreach(int n in netRange)
            {
                Modul m = new Modul(this, n);
                try
                {
                    GetModuleInfo(m);
                    allModules.Add(m);
                }
                catch(System.TimeoutException te)
                {
                    throw te;
                }
                catch
                {
                    throw;
                }
            }
            return allModules;
        }

        /// <summary>
        /// The read value goes into parameter.Value. The protocol is closed in the finally block
        /// even if the read fails, and the exception still reaches the caller.
        /// </summary>
        public void ReadParameter(Modul modul, IParameter parameter, IMessenger messenger)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");
            if(parameter == null)
                throw new ArgumentNullException("parameter");

            protocol.Open();
            try
            {
                parameter.Value = protocol.ReadParameter(modul.NodeId, parameter.Tag, parameter.ParameterType);
            }
            catch
            {
                throw;
            }
            finally
            {
                protocol.Close();
            }
        }

        /// <summary>
        /// For each parameter, messenger.Message is set to its name before the read and
        /// messenger.Value is raised by one after it, whether the read succeeded or failed. For
        /// example, five parameters with two failures raise Value by 5 and then print a summary
        /// line plus two indented names.
        /// </summary>
        public void ReadParameterSet(Modul modul, ICollection parameterList, IMessenger messenger)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");
            if(parameterList == null)
                throw new ArgumentNullException("parameterList");
            if(messenger == null)
                throw new ArgumentNullException("messenger");

            ArrayList failedParameters = new ArrayList();

            protocol.Open();

            foreach(IParameter p in parameterList)
            {
                messenger.Message = p.FullName;

                try
                {
                    p.Value = protocol.ReadParameter(modul.NodeId, p.Tag, p.ParameterType);
                }
                catch(System.TimeoutException te)
                {
                    protocol.Close();
                    throw te;
                }
                catch
                {
                    failedParameters.Add(p);
                }

                messenger.Value++;
             }

            protocol.Close();

            if(failedParameters.Count > 0)
            {
                // The count is appended directly to the text, so two failures yield the text
                // followed by "2". Each failed name is then sent as its own tab-indented message.
                messenger.Message = PluginManager.GetMSGText(TEXT_MSG_FailedReadParameters_ID, TEXT_MSG_FailedReadParameters) + failedParameters.Count.ToString(EnUsNFI);
                foreach(IParameter p in failedParameters)
                    messenger.Message = "\t" + p.FullName;
            }
        }

        /// <summary>
        /// Sends parameter.Value as it is now. The protocol is closed in the finally block whether
        /// or not the write succeeds.
        /// </summary>
        public void WriteParameter(Modul modul, IParameter parameter, IMessenger messenger)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");
            if(parameter == null)
                throw new ArgumentNullException("parameter");

            protocol.Open();
            try
            {
                protocol.WriteParameter(modul.NodeId, parameter.Tag, parameter.ParameterType, parameter.Value);
            }
            catch
            {
                throw
                    ;
            }
            finally
            {
                protocol.Close();
            }
        }

        /// <summary>
        /// Works like ReadParameterSet but writes each parameter's current Value. The progress
        /// message shows the value as formatted by string concatenation, for example "Name (42)".
        /// </summary>
        public void WriteParameterSet(Modul modul, ICollection parameterList, IMessenger messenger)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");
            if(parameterList == null)
                throw new ArgumentNullException("parameterList");
            if(messenger == null)
                throw new ArgumentNullException("messenger");

            ArrayList failedParameters = new ArrayList();

            protocol.Open();

            foreach(IParameter p in parameterList)
            {
                messenger.Message = p.FullName + " (" + p.Value + ")";

                try
                {
                    protocol.WriteParameter(modul.NodeId, p.Tag, p.ParameterType, p.Value);
                }
                catch(System.TimeoutException te)
                {
                    protocol.Close();
                    throw te; 
                }
                catch
                {
                    failedParameters.Add(p);
                }

                messenger.Value++;
            }

            protocol.Close();

            if(failedParameters.Count > 0)
            {
                messenger.Message = PluginManager.GetMSGText(TEXT_MSG_FailedWriteParameters_ID, TEXT_MSG_FailedWriteParameters) + failedParameters.Count.ToString(EnUsNFI);
                foreach(IParameter p in failedParameters)
                    messenger.Message = "\t" + p.FullName;
            }
        }

        /// <summary>
        /// All three queries share one open session. If a later query fails, the fields set before
        /// it keep their new values and the exception propagates.
        /// </summary>
        public void GetModuleInfo(Modul modul)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");

            protocol.Open();
            try
            {
                modul.Family = protocol.SendCommand(modul.NodeId, ModuleCommand.GetModuleFamily);
                modul.Version = protocol.SendCommand(modul.NodeId, ModuleCommand.GetModuleVersion);
                modul.Revision = protocol.SendCommand(modul.NodeId, ModuleCommand.GetModuleRevision);
            }
            catch
            {
                throw;
            }
            finally
            {
                protocol.Close();
            }
        }

        /// <summary>
        /// Any failure throws, so a normal return always carries the protocol's response rather
        /// than the initial empty string.
        /// </summary>
        public string SendCommand(Modul modul, ModuleCommand command, IMessenger messenger)
        {
            if(modul == null)
                throw new ArgumentNullException("modul");

            string response = "";

            protocol.Open();
            try
            {
                response = protocol.SendCommand(modul.NodeId, command);
            }
            catch
            {
                throw;
            }
            finally
            {
                protocol.Close();
            }

            return response;
        }

        /// <summary>
        /// Delegates to the transport's own configuration, which for RS232 is a dialog that returns
        /// true only on OK.
        /// </summary>
        public bool Configure()
        {
            return Transport.Configure();
        }

        // dispose
        protected virtual void Dispose(bool disposing)
        {
            // Only the timer is closed here. The protocol and the transport are not disposed by
            // this class.
            if(disposing) 
            {
                // do the actual work here
                onlineTimer.Close();
            }
        }

        public void Dispose() 
        {
            Dispose(true); 
            GC.SuppressFinalize(this); // remove this object from the list of objects to be finalized 
        }

        #endregion Methods
 
        #region Properties

        public int NetId
        {
            get { return netId; }
        }

        public TransportAbstract Transport
        {
            get { return protocol.Transport; }
        }

        public ProtocolAbstract Protocol
        {
            get { return protocol; }
        }

        public string Name
        {
            // Joins the two names, so a protocol named P over the RS232 transport gives
            // "P(Serial)".
            get {return Protocol.Name + "(" + Transport.Name + ")";}
        }

        #endregion Properties
    }
    #endregion Network class
}
