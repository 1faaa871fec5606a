using System;
using System.Text;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace mqtt_test3
{
	class Program
	{
		static void Main(string[] args)
		{
			
			//this is the hostname of the broker we are connecting to
			//alternativley we could use an ip address
			string url = args.Length > 0 ? args[0] : "io.adafruit.com";

			Console.WriteLine("Hello, World!");
			//instantiate a new client using our url as an argument
			//we would need to add in other ways of connecting
			//there are overloaded paramers that will enable this functionality
			MqttClient client = new MqttClient(url);

			//the MqttMsgPublishEventHandler delegate instantiates our way of publish an event

			client.MqttMsgPublishReceived += client_recievedMessage;

			//a unique id (guid), is needed for the client
			//there is no method to remove a client from the broker other than on disconnect.

			string client_id = Guid.NewGuid().ToString();

			// The handler is attached before connecting so no incoming publish is missed, and the
			// fresh guid keeps this session from clashing with another client's id.
			client.Connect(client_id);
			
			//change these for what is posted manually
			client.Subscribe(new string[] { "/feeds/tempCelsius" }, new byte[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
			// Main returns once Enter is read, which ends the process; the subscription stays
			// active only while this call blocks.
			Console.ReadLine();
		}

		/// <summary>
		/// Encoding.Default uses the machine's ANSI code page, so non-ASCII payload bytes may print
		/// differently between machines.
		/// </summary>
		private static void client_recievedMessage( object sender, MqttMsgPublishEventArgs e)
		{
			//this is for how to subscribe to a topic in the hive
			//we instantiate a new client before and named it "client"
			//we call the 'Subscribe(string[], QoS)' method
			//in this method we declare all of the topics, followed by how we want to recieve the data (QoS, Quality of service levels)
			
			//the e instantiates the info we want to recieve in the method.
			//the e.message is the actual message sitting in byte code, so using the showcaste on Encoding using a string conversion gives you the message.	


			string message = Encoding.Default.GetString(e.Message);

			// This runs on the client's receive thread, not the main thread, once per delivered
			// publish.
			Console.WriteLine("Message received: " + message);
		}
	}
}
