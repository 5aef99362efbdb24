using System;
using System.IO;
using TelteRo.Fusion.Connector.LogClient;
using TelteRo.Fusion.Interface.Base;
using TelteRo.Fusion.Node.LogDispatcher;
using Xunit;
using cRequest =
    TelteRo.Fusion.Interface.ConnectorGroup1.cIConnectorLogClientConsumerExternal_OutputLogMessage_Request;

namespace TelteRo.Fusion.Node.LogDispatcher.Tests
{
    // Through cNodeLogDispatcher as the host joins it: InitNodeConstructor, then running passes
    public class cNodeLogDispatcherTests : IDisposable
    {
        #region Helpers
        cNodeLogDispatcher m_node = new cNodeLogDispatcher();
        StringWriter m_output = new StringWriter();
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the writers in place
        /// before the redirect.
        /// </summary>
        TextWriter m_outputBefore = Console.Out;
        TextWriter m_errorBefore = Console.Error;

        public cNodeLogDispatcherTests()
        {
            // The producers print to standard output, the node logs to standard error
            Console.SetOut(m_output);
            // Sharing m_output lets a test find the node's error log among the producer lines.
            Console.SetError(m_output);
            m_node.InitNodeConstructor(null);
            // Without this request, a pass polls nothing, as APassOutsideRunningPollsNothing
            // checks.
            m_node.GetNodeItem().RequestStateStatus(eStateStatus.Running);
        }

        public void Dispose()
        {
            Console.SetOut(m_outputBefore);
            Console.SetError(m_errorBefore);
        }

        /// <summary>
        /// Prefixes the namespace, so "LogClientFile.Producer" becomes the full connector type. The
        /// waiting texts become Info messages that ReceiveLogMessage hands out first in, first out.
        /// </summary>
        cLogClientConnector Attach(string connectorType, params string[] waiting)
        {
            cLogClientConnector connector = cLogClientConnector.Attach(
                m_node.GetNodeItem(), "TelteRo.Fusion.Connector." + connectorType);
            foreach (string text in waiting)
            {
                connector.m_queueWaiting.Enqueue(new cRequest(eLogLevel.Info, text));
            }
            return connector;
        }

        /// <summary>
        /// The texts sent to this connector, in the order OutputLogMessage received them.
        /// </summary>
        static string[] Texts(cLogClientConnector connector)
        {
            return connector.m_listSent.ConvertAll(request => request.m_sText).ToArray();
        }
        #endregion

        [Fact]
        public void RegistersItsNodeType()
        {
            cStateNodeType nodeType = m_node.GetNodeType();

            Assert.Equal("TelteRo.Fusion.Node.LogDispatcher", nodeType.m_sUNodeTypeName);
            Assert.Equal("LogDispatcher", nodeType.m_sShortName);
            Assert.Equal(
                "This node takes in log messages and dispatches/broadcasts them to other nodes.",
                nodeType.m_sLongName);
            Assert.False(nodeType.m_bIsVirtual);
            Assert.Equal(1, nodeType.m_nNumInstanceMin);
            Assert.Equal(-1, nodeType.m_nNumInstanceMax);
            Assert.Equal("1.0.0.0", nodeType.m_dictCustomProperties["Version"]);
            Assert.Equal(
                new[] { "TelteRo.Fusion.Connector.SpawnManager.Producer" },
                nodeType.m_listSupportedConnectorTypes);
        }

        [Fact]
        public void RelaysEachPolledMessageToEveryProducerInOrder()
        {
            string[] kinds = { "File", "Console", "Msmq", "Smtp", "Remoting" };
            Attach("LogClientConsole.Consumer", "a", "b");
            Attach("LogClientRemoting.Consumer", "c");
            // Attached in reverse: the node sends in its own order of kinds
            for (int n = kinds.Length - 1; n >= 0; n--)
            {
                Attach("LogClient" + kinds[n] + ".Producer");
            }

            // False means the node does not ask to exit.
            Assert.False(m_node.RunningNode());

            // One round polls Console then Remoting, so c goes out before b
            string expected = "";
            // Three texts times five kinds gives fifteen lines. Each text reaches every producer
            // in the File, Console, Msmq, Smtp, Remoting order before the next text starts.
            foreach (string text in new[] { "a", "c", "b" })
            {
                foreach (string kind in kinds)
                {
                    expected += "TelteRo.Fusion.Connector.LogClient" + kind + ".Producer: " + text +
                        Environment.NewLine;
                }
            }
            Assert.Equal(expected, m_output.ToString());
        }

        [Fact]
        public void MaxCounterBoundsThePollsOfOnePassOnlyWhenItIsAUint()
        {
            Attach("LogClientFile.Consumer", "1", "2", "3", "4", "5");
            cLogClientConnector producer = Attach("LogClientFile.Producer");

            // With 2u the first pass takes only "1" and "2"; "3", "4" and "5" stay queued at the
            // consumer.
            m_node.GetNodeItem().SetCustomProperty("MaxCounter", 2u);
            m_node.RunningNode();
            Assert.Equal(new[] { "1", "2" }, Texts(producer));

            // An int is not unboxed as a uint: the pass falls back to 100 polls
            m_node.GetNodeItem().SetCustomProperty("MaxCounter", 2);
            // m_listSent keeps the first pass's texts, so the expected list holds all five.
            m_node.RunningNode();
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Texts(producer));
        }

        [Fact]
        public void APassOutsideRunningPollsNothing()
        {
            cLogClientConnector consumer = Attach("LogClientMsmq.Consumer", "a");
            Attach("LogClientMsmq.Producer");
            m_node.GetNodeItem().RequestStateStatus(eStateStatus.Stopped);

            Assert.False(m_node.RunningNode());
            // The message is still queued, so no poll took it.
            Assert.Single(consumer.m_queueWaiting);
            Assert.Equal("", m_output.ToString());
        }

        [Fact]
        public void AFailedSendIsLoggedAndThePassGoesOn()
        {
            Attach("LogClientConsole.Consumer", "a", "b");
            cLogClientConnector before = Attach("LogClientFile.Producer");
            // This producer's far end is a plain object, so sending to it fails. It is attached
            // after the File producer, which must still get both texts.
            m_node.GetNodeItem().AttachConnector(
                "TelteRo.Fusion.Connector.LogClientConsole.Producer", new cOtherConnector());

            Assert.False(m_node.RunningNode());
            Assert.Equal(new[] { "a", "b" }, Texts(before));
            // The base class writes the level, the text and the exception message to standard
            // error, and the constructor routed that into m_output.
            Assert.Contains("Exception: Exception: ", m_output.ToString());
        }

        [Fact]
        public void PostedMessagesGoOutWithTheNextPassWithoutAnyConsumer()
        {
            cLogClientConnector file = Attach("LogClientFile.Producer");
            cLogClientConnector smtp = Attach("LogClientSmtp.Producer");
            ((ILogMemoryQueue)m_node).PostLogMessage(new cRequest(eLogLevel.Info, "a"));
            ((ILogMemoryQueue)m_node).PostLogMessage(new cRequest(eLogLevel.Info, "b"));

            // No consumer is attached. The messages come only from PostLogMessage, and both
            // producers must get them in the order posted.
            Assert.False(m_node.RunningNode());
            Assert.False(m_node.RunningNode());
            Assert.Equal(new[] { "a", "b" }, Texts(file));
            Assert.Equal(new[] { "a", "b" }, Texts(smtp));
        }

        // A connector whose far end is not a log-client consumer
        class cOtherConnector : IConnectorBase
        {
            public object GetRemoteConnector()
            {
                // A new plain object on each call, which is not a log-client consumer.
                return new object();
            }
        }
    }
}
