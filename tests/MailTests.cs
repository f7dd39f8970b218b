/*
 * Checks Mail.SendMail against an in-process SMTP listener on the loopback address. One test lets
 * the client talk to the listener, then pulls the recipient, From, Subject and content headers and
 * the decoded body out of the recorded session. The other checks that a recipient that isn't an
 * address throws FormatException while no connection reaches the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using JalveLia.Common;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class MailTests
    {
        // A one-connection SMTP listener on 127.0.0.1 that accepts every command and keeps
        // all that the client sent.
        private static Task<string> Listen(TcpListener listener)
        {
            return Task.Run(() =>
            {
                StringBuilder received = new StringBuilder();
                // AcceptTcpClient blocks on the pool thread until the client connects, so the
                // caller must start the listener first.
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
                using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // ReadLine drops the CRLF, so the session is kept with one newline per
                        // line, and the blank line ending the message headers becomes two newlines
                        // in a row.
                        received.Append(line).Append('\n');
                        if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                        {
                            writer.WriteLine("354 go ahead");
                            // Message lines are recorded up to the lone dot without unstuffing,
                            // which is harmless for base64 lines since the base64 alphabet has no
                            // dot.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                received.Append(line).Append('\n');
                            writer.WriteLine("250 queued");
                        }
                        else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                        {
                            writer.WriteLine("250 ok");
                        }
                    }
                }
                return received.ToString();
            });
        }

        [Fact]
        public async Task SendMailDeliversAnHtmlMessage()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint once the
            // listener has started.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Task<string> server = Listen(listener);
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;

                Mail.SendMail("127.0.0.1", port, false, "user", "secret", "Proofs",
                    "sender@example.com", "reader@example.com", "Weekly proof", "<p>QED</p>");

                // The task finishes only after QUIT or when the client closes the connection.
                string received = await server;
                // Everything before the first blank line, SMTP commands included, counts as
                // headers; the body runs from there to the QUIT line, and its leading and inner
                // newlines are skipped as whitespace by FromBase64String.
                int split = received.IndexOf("\n\n", StringComparison.Ordinal);
                string headers = received.Substring(0, split);
                string body = Encoding.UTF8.GetString(Convert.FromBase64String(received.Substring(split, received.IndexOf("\nQUIT", StringComparison.Ordinal) - split)));

                Assert.Contains("RCPT TO:<reader@example.com>", headers);
                Assert.Contains("From: \"Proofs\" <sender@example.com>", headers);
                Assert.Contains("Subject: Weekly proof", headers);
                Assert.Contains("Content-Type: text/html", headers);
                Assert.Contains("Content-Transfer-Encoding: base64", headers);
                Assert.Equal("<p>QED</p>", body);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void MalformedRecipientThrowsBeforeConnecting()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;

                Assert.Throws<FormatException>(() => Mail.SendMail("127.0.0.1", port, false, "user", "secret", "Proofs",
                    "sender@example.com", "not an address", "Weekly proof", "<p>QED</p>"));
                // Pending stays false only if SendMail never opened a connection.
                Assert.False(listener.Pending());
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
