/*
 * Stand-in for the mail server: an SMTP sink on 127.0.0.1 (--port) that takes every message and
 * writes it, as received, to a numbered .eml file in the --mail folder.
 *   dotnet SmtpStandIn.dll --port 2525 --mail run/mail
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpStandIn
{
    public static class Program
    {
        private static int _count;

        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2) options[args[i].TrimStart('-')] = args[i + 1];
            int port = int.Parse(options.TryGetValue("port", out var p) ? p : "2525");
            string folder = Path.GetFullPath(options.TryGetValue("mail", out var m) ? m : "mail");
            Directory.CreateDirectory(folder);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SMTP stand-in listening on 127.0.0.1:{port}, mail in {folder}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, folder)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client, string folder)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 localhost SMTP stand-in");
                var envelope = new StringBuilder();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    switch (verb)
                    {
                        case "EHLO": writer.WriteLine("250-localhost"); writer.WriteLine("250 8BITMIME"); break;
                        case "HELO": writer.WriteLine("250 localhost"); break;
                        case "MAIL": envelope.Clear().AppendLine("X-Envelope-" + line); writer.WriteLine("250 OK"); break;
                        case "RCPT": envelope.AppendLine("X-Envelope-" + line); writer.WriteLine("250 OK"); break;
                        // DATA is taken even with no MAIL or RCPT before it, unlike an SMTP
                        // server, which answers 503 for that order.
                        case "DATA":
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var message = new StringBuilder(envelope.ToString());
                            while ((line = reader.ReadLine()) != null && line != ".")
                                message.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                            var file = Path.Combine(folder, $"{DateTime.Now:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref _count):D4}.eml");
                            File.WriteAllText(file, message.ToString());
                            writer.WriteLine("250 OK queued");
                            break;
                        case "QUIT": writer.WriteLine("221 Bye"); return;
                        case "RSET": envelope.Clear(); writer.WriteLine("250 OK"); break;
                        // Any other line, an unknown verb included, gets 250 OK in this stub,
                        // unlike an SMTP server, which answers an unrecognised command with 500.
                        default: writer.WriteLine("250 OK"); break;
                    }
                }
            }
        }
    }
}
