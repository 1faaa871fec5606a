/*
 * Checks that the built program, run against a broker on localhost, greets, prints each reading
 * published to /feeds/tempCelsius and exits after a line on standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace mqtt_test3.Tests
{
	public class ProgramTest
	{
		static void Publish(string args) => Process.Start("mosquitto_pub", "-q 2 -t /feeds/tempCelsius " + args).WaitForExit();

		[Fact]
		public void PrintsEachReadingUntilEnter()
		{
			// Retained, so the program gets this reading when it subscribes even though it starts
			// afterwards.
			Publish("-r -m 21.5");
			var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "mqtt_test3.dll") + " localhost") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
			using var program = Process.Start(start);
			Assert.Equal("Hello, World!", program.StandardOutput.ReadLine());
			Assert.Equal("Message received: 21.5", program.StandardOutput.ReadLine());
			Publish("-m 22°C");
			Assert.Equal("Message received: 22°C", program.StandardOutput.ReadLine());
			program.StandardInput.WriteLine();
			Assert.True(program.WaitForExit(10000));
			// Clears the retained reading so that a later run does not start with 21.5.
			Publish("-r -n");
		}
	}
}
