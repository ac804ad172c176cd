// Stands in for the SMS gateway (a device-side host) that hands each incoming text message to the
// handler (BelvaVan.SmartStringHandle) and sends its reply back: here the message comes from the command line and the
// reply is printed and charged.
using System;
using BelvaVan.SmartStringHandle;

namespace SmsGateway
{
    public static class Program
    {
        /// <summary>Usage: SmsGateway.exe mobile text…</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SmsGateway.exe mobile text");
                return 1;
            }
            int flag = 0;
            string reply = SMUtil.ConvertHtmlToText(SMUtil.SmartHandleMessage(args[0], "", "", string.Join(" ", args, 1, args.Length - 1), DateTime.Now.ToString("s"), ref flag));
            // A reply is charged to the sender's account as it is sent.
            if (reply != "")
                SMUtil.CreateAccountLog(args[0], reply);
            Console.WriteLine(reply);
            return 0;
        }
    }
}
