// Stand-in for the M2Mqtt client library, which no registry here serves: only the members
// Program.cs calls, handing the MQTT work on to MQTTnet.
using System;
using System.Buffers;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
	public class MqttClient
	{
		string brokerHostName;
		IMqttClient client = new MqttClientFactory().CreateMqttClient();

		public event EventHandler<MqttMsgPublishEventArgs> MqttMsgPublishReceived;

		public MqttClient(string brokerHostName)
		{
			this.brokerHostName = brokerHostName;
			client.ApplicationMessageReceivedAsync += e =>
			{
				MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs { Message = e.ApplicationMessage.Payload.ToArray() });
				return Task.CompletedTask;
			};
		}

		public void Connect(string clientId)
		{
			client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer(brokerHostName).WithClientId(clientId).Build()).GetAwaiter().GetResult();
		}

		public void Subscribe(string[] topics, byte[] qosLevels)
		{
			var options = new MqttClientSubscribeOptionsBuilder();
			for (int i = 0; i < topics.Length; i++)
				options.WithTopicFilter(topics[i], (MqttQualityOfServiceLevel)qosLevels[i]);
			client.SubscribeAsync(options.Build()).GetAwaiter().GetResult();
		}
	}
}

namespace uPLibrary.Networking.M2Mqtt.Messages
{
	public class MqttMsgBase
	{
		public const byte QOS_LEVEL_EXACTLY_ONCE = 2;
	}

	public class MqttMsgPublishEventArgs : EventArgs
	{
		/// <summary>
		/// Only the payload is carried here, whereas M2Mqtt's event args also give the topic, QoS
		/// level, retain and duplicate flags.
		/// </summary>
		public byte[] Message { get; init; }
	}
}
