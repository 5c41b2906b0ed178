/*
 * Checks whether a host answers ICMP echo requests, either by running the system ping tool as a
 * hidden child process and reading its exit code, or in-process through the Ping class. Both
 * checks read Address, which is set at construction and can never become null.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;

namespace DispManager.Communication
{
    public class NetConnectionTester
    {
        private string _address;

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="address">IP Address of the display</param>
        public NetConnectionTester(string address)
        {
            if (address == null)
                throw new ArgumentNullException("address");

            _address = address;
        }

        /// <summary>
        /// Gets/Sets the Address.
        /// </summary>
        public string Address
        {
            get { return _address; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _address = value;
            }
        }

        public bool DoPing(int count)
        {
            if (count <= 0)
                throw new ArgumentOutOfRangeException("count <= 0");

            // Anything Uri.CheckHostName cannot classify is rejected, as is any value starting
            // with a dash, so the address cannot be read by ping.exe as an option switch once it
            // is placed in the argument string.
            if (Uri.CheckHostName(Address) == UriHostNameType.Unknown || Address.StartsWith("-"))
                return false;

            ProcessStartInfo PingProcessInfo = new ProcessStartInfo();
            PingProcessInfo.FileName = "ping.exe";
            // Example: count 3 gives the arguments "-n 3" followed by a space and the address.
            PingProcessInfo.Arguments = String.Format("-n {0} {1}", count, Address);
            PingProcessInfo.CreateNoWindow = true;
            PingProcessInfo.UseShellExecute = false;
            PingProcessInfo.RedirectStandardOutput = true;

            using (Process myPingProcess = Process.Start(PingProcessInfo))
            {
                // Standard output is read to the end before waiting, so the child cannot block on
                // a full redirected pipe; only exit code 0 counts as reachable.
                myPingProcess.StandardOutput.ReadToEnd();
                myPingProcess.WaitForExit();

                return (myPingProcess.ExitCode == 0);
            }
        }

        /// <summary>
        /// Sends count echo requests of 32 bytes each, with a 120 ms timeout and fragmentation
        /// disallowed, and returns true if at least one succeeded; a count of 0 or less sends
        /// nothing and returns false.
        /// </summary>
        public bool DoPingEx(int count)
        {
            using (Ping pingSender = new Ping())
            {
                PingOptions options = new PingOptions();
                options.DontFragment = true;

                // Create a buffer of 32 bytes of data to be transmitted.
                string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                int timeout = 120;
                bool pingOk = false;

                // A success does not stop the loop, so all count requests are always sent.
                for (int i = 0; i < count; i++)
                {
                    // A host name that cannot be resolved throws instead of replying; it counts as
                    // no reply.
                    try
                    {
                        PingReply reply = pingSender.Send(Address, timeout, buffer, options);
                        if (reply.Status == IPStatus.Success)
                            pingOk = true;
                    }
                    catch (PingException)
                    { }
                }
                return pingOk;
            }
        }
    }
}
