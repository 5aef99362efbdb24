using System;
using System.Collections;
using System.Collections.Generic;
using TelteRo.Fusion.Interface.Base;
using TelteRo.Fusion.Node.Base.Level10;
using TelteRo.Nodes.Managers1;
using TelteRo.Fusion.Interface.ConnectorGroup1;
using System.Threading;


namespace TelteRo.Fusion.Node.LogDispatcher
{
    #region Doc
    /*
     * Purpose:
     *    this node is to take in log messages and dispatch/broadcast them to other nodes.
     *
     * cNodeLogDispatcher current inherits from cNodeBaseLevel10 base.
     *
     */
    #endregion

    public class cNodeLogDispatcher:  
        cNodeBaseLevel10,
        IConnectorLogManagerConsumerInternal,
        ILogMemoryQueue
    {
        #region Members
        /// <summary>
        /// This holds messages posted directly through ILogMemoryQueue, and every access is guarded
        /// by its SyncRoot.
        /// </summary>
        Queue m_memoryQueue = new Queue();
        #endregion

        #region Public
        public cNodeLogDispatcher()
        {
            // empty
        }

        public override void InitNodeConstructor(IStateKeyValue constructorparam)
        {
            // Base Level 10
            base.InitNodeConstructor(constructorparam);


            // Phase 2 runs after the base constructor, so the node type is set up on a fully
            // initialised base.
            MyInitNodeConstructorPhase2(constructorparam);
        }

        public void PostLogMessage(
            cIConnectorLogClientConsumerExternal_OutputLogMessage_Request request)
        {
            // The lock is needed because PostLogMessage can be called from threads other than the
            // one running OnRunningNode, and Queue is not thread-safe.
            lock (m_memoryQueue.SyncRoot)
            {
                m_memoryQueue.Enqueue(request);
            }
        }

        #endregion

        #region OnRunningNode

        /// <summary>
        /// Each call polls the attached log-client consumers until at least MaxCounter polls are
        /// done, or finds none, then forwards every message it receives to all producers, and
        /// after them every message posted through PostLogMessage.
        /// </summary>
        protected override bool OnRunningNode()
        {
            // Get Current StateStatus
            cStateStatus oStateStatus;

            uint Counter = 0;
            uint MaxCounter = 100;
            // Get the MaxCounter custom property
            object customPropValue = m_iNodeItem.GetCustomProperty(this,
                new cStateKey("MaxCounter"));
            if (customPropValue != null)
            {
                try
                {
                    // This is an unboxing cast, so it succeeds only when the property holds a
                    // boxed uint. An int, a string or any other type throws and falls back to the
                    // default.
                    MaxCounter = (uint)customPropValue;
                }
                catch (System.Exception)
                {
                    MaxCounter = 100;
                }
            }


            bool isDone = false;
            // Running State: Enter Main Loop for this state.
            while(false == isDone)
            {
                // Build the consumer connector list
                System.Collections.ArrayList listConnectorCollections =
                    new System.Collections.ArrayList();

                // Add LogClientFile.Consumer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientFile.Consumer"));

                // Add LogClientConsole.Consumer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientConsole.Consumer"));

                // Add LogClientMsmq.Consumer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientMsmq.Consumer"));

                // Remoting
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientRemoting.Consumer"));


                // Walk through the collection
                foreach (IConnectorBase[] connectorCollection in
                    listConnectorCollections)
                {
                    for(int n = 0 ; n < connectorCollection.Length ; n++)
                    {
                        // Check the Current requested StateStatus
                        oStateStatus = m_iNodeItem.GetCurrentRequestedStateStatus();
                        // A request to leave Running is checked before each poll, and it returns
                        // false without calling the base OnRunningNode.
                        if (oStateStatus.m_eStateStatus != eStateStatus.Running)
                        {
                            return false;
                        }



                        // Check the connector for log messages
                        Counter++;

                        // A zero timeout makes this a non-blocking poll, so one quiet connector
                        // does not hold up the others. A null result means that connector had
                        // nothing waiting.
                        cIConnectorLogClientConsumerExternal_OutputLogMessage_Request request =
                             ((IConnectorLogClientProducerExternal)
                             connectorCollection[n].GetRemoteConnector()).
                             ReceiveLogMessage(TimeSpan.Zero);

                        // Dispatch the Message
                        if (request != null)
                        {
                            ProcessMessage(request);
                        }


                        // Counter is checked only after a connector has been polled, and isDone is
                        // read only by the while test. The current pass over every consumer list
                        // therefore runs to its end before the loop stops. With MaxCounter 100 and
                        // 30 consumers, passes 1 to 3 reach 90, and pass 4 hits 100 on its tenth
                        // connector but still polls the other 20.
                        if (Counter >= MaxCounter)
                        {
                            isDone = true;
                        }


                        // Sleep(0) gives up the rest of the time slice between polls so this loop
                        // does not starve other threads.
                        Thread.Sleep(0);
                    } // for();
                } // foreach();

                // A pass that finds no consumer connector ends as one that reached MaxCounter
                if (Counter == 0)
                {
                    isDone = true;
                }
            } // while(false == isDone);



            // Check the memory queue
            lock (m_memoryQueue.SyncRoot)
            {
                // Dispatch every message posted through PostLogMessage
                int count = m_memoryQueue.Count;
                for (int n = 0; n < count; n++)
                {
                    ProcessMessage((cIConnectorLogClientConsumerExternal_OutputLogMessage_Request)
                        m_memoryQueue.Dequeue());
                }
            }


                
            // Call base OnRunningNode()
            return base.OnRunningNode();
        }

        private void ProcessMessage( 
            cIConnectorLogClientConsumerExternal_OutputLogMessage_Request message)
        {
            try
            {
                System.Collections.ArrayList
                    listConnectorCollections = new System.Collections.ArrayList();

                // Add LogClientFile.Producer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientFile.Producer"));

                // Add LogClientConsole.Producer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientConsole.Producer"));

                // Add LogClientMsmq.Producer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientMsmq.Producer"));

                // Add LogClientSmtp.Producer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientSmtp.Producer"));

                // Add LogClientRemoting.Producer
                listConnectorCollections.Add(
                    m_iNodeBase.GetConnectorBasesLocal(
                       "TelteRo.Fusion.Connector.LogClientRemoting.Producer"));


                // Walk through the collection
                foreach (object oConnectorCollection in
                    listConnectorCollections)
                {
                    // Cast it to an array;
                    IConnectorBase[] connectorCollection =
                        oConnectorCollection as IConnectorBase[];


                    // Walk through these clients
                    foreach (IConnectorBase connectorBase in
                        connectorCollection)

                    {

                        // Each producer's remote connector is cast to the consumer interface. A
                        // failing cast or a failing send is logged, and the producers after it
                        // still get this message.
                        try
                        {
                            IConnectorLogClientConsumerExternal connector =
                                ((IConnectorLogClientConsumerExternal)
                              connectorBase.GetRemoteConnector());

                            // send the message
                            connector.OutputLogMessage(message);
                        }
                        catch (Exception eEx)
                        {
                            OutputLogMessage(eLogLevel.Exception, "Exception", eEx);
                        }

                    } // foreach();

                } // foreach();

            }
            catch(Exception eEx)
            {
                // Exceptions are logged and not rethrown, which keeps the polling loop alive after
                // a failed dispatch.
                OutputLogMessage(eLogLevel.Exception,
                    "Exception", eEx);
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// This registers the node type with a minimum of 1 instance and -1 as the maximum instance
        /// count. Of the connector types, it registers only the SpawnManager producer.
        /// </summary>
        private void InitNodeType()
        {
            // Node Type
            IStateNodeType oStateNodeType = GetNodeType();

            // Set the Full Name
            oStateNodeType.SetUNodeTypeName("TelteRo.Fusion.Node.LogDispatcher");

            // Set the NodeType short Name
            oStateNodeType.SetShortName("LogDispatcher");

            // Set the NodeType Long Name
            oStateNodeType.SetLongName(
                "This node takes in log messages and dispatches/broadcasts them to other nodes.");

            // Set IsVirtual
            oStateNodeType.SetIsVirtual(false);

            // Set the MinCounts
            oStateNodeType.SetNumInstanceMin(1);

            // Set the MaxCounts
            oStateNodeType.SetNumInstanceMax(-1);

            // Set the Version
            oStateNodeType.SetCustomProperty(
                "Version", "1.0.0.0");

            // Add/Create what sort of connectors
            // are supported by this node type
            m_cHelperConnector.AddSupportedConnectorType(
                oStateNodeType,
                "TelteRo.Fusion.Connector.SpawnManager.Producer");
        } // InitNodeType()

        private void MyInitNodeConstructorPhase2(
            IStateKeyValue constructorparam)
        {
            // Init Node Type
            InitNodeType();
        } // MyInitNodeConstructorPhase2()
        #endregion
    } // cNodeLogDispatcher{}
}
