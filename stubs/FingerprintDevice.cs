/*
 * Stand-in for the fingerprint device, a host these machines lack. The device is connected while
 * the file finger_template.fmr exists beside the program; a capture gives that file's bytes, the
 * finger's template, as soon as it holds any, and null when the timeout passes first.
 */
using System;
using System.IO;
using System.Threading;

namespace FingerprintDeviceStandIn
{
    public class FingerprintDevice
    {
        private readonly string templateFile = Path.Combine(System.Windows.Forms.Application.StartupPath, "finger_template.fmr");

        public bool IsConnected()
        {
            return File.Exists(templateFile);
        }

        public byte[] Capture(int timeoutMs)
        {
            DateTime deadline = DateTime.Now.AddMilliseconds(timeoutMs);
            do
            {
                if (File.Exists(templateFile) && new FileInfo(templateFile).Length > 0)
                    return File.ReadAllBytes(templateFile);
                Thread.Sleep(100);
            } while (DateTime.Now < deadline);
            return null;
        }
    }
}
