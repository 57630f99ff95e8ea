// Stand-in for a GrassMaster meter (PRO, 2 or 1) at the far end of the serial link: socat hands it
// the link on standard input and output. It answers the text mode and the bootloader mode that
// GRASSMASTER.md describes, dumps the lines of the data file it is given, keeps the uploaded
// paddock list and the flash in memory, and logs what it receives on standard error, never on the
// link. Usage: mono GrassMasterStub.exe <dump file> [<file to write the flash to>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace GrassMasterStub
{
    static class Program
    {
        const byte STX = 0x0F;
        const byte ETX = 0x04;
        const byte DLE = 0x05;
        const int FlashSize = 0x20000;
        static readonly int BootloaderStart = 0x1FD00;
        const int BlockSize = 64;

        static Stream input;
        static Stream output;
        static string[] dumpLines;
        static string flashFile;
        static volatile bool stopDump;
        static List<string> paddockList = new List<string>();
        static byte[] flash = Enumerable.Repeat((byte)0xFF, FlashSize).ToArray();
        static bool bootloaderMode;

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: GrassMasterStub.exe <dump file> [<flash file>]");
                return 2;
            }
            dumpLines = File.ReadAllLines(args[0]);
            flashFile = args.Length > 1 ? args[1] : null;
            input = Console.OpenStandardInput();
            output = Console.OpenStandardOutput();
            Log("ready, dumping " + args[0]);

            StringBuilder line = new StringBuilder();
            List<byte> frame = new List<byte>();
            bool inFrame = false, escaped = false;
            int leadingSTX = 0;
            byte[] buffer = new byte[1];

            while (input.Read(buffer, 0, 1) == 1)
            {
                byte b = buffer[0];
                if (!bootloaderMode)
                {
                    if (b == '\n')
                    {
                        TextCommand(line.ToString());
                        line.Clear();
                    }
                    else
                    {
                        line.Append((char)b);
                    }
                    continue;
                }

                // Bootloader mode: STX payload ETX, with STX, ETX and DLE inside sent behind a DLE.
                if (escaped)
                {
                    frame.Add(b);
                    escaped = false;
                }
                else if (b == DLE && inFrame)
                {
                    escaped = true;
                }
                else if (b == STX)
                {
                    leadingSTX = frame.Count == 0 ? leadingSTX + 1 : 1;
                    frame.Clear();
                    inFrame = true;
                    if (leadingSTX == 3)
                    {
                        Send(new byte[] { STX });
                        leadingSTX = 0;
                    }
                }
                else if (b == ETX && inFrame)
                {
                    BootloaderCommand(frame.ToArray());
                    frame.Clear();
                    inFrame = false;
                    leadingSTX = 0;
                }
                else if (inFrame)
                {
                    frame.Add(b);
                }
            }
            Log("link closed");
            return 0;
        }

        static void Log(string message)
        {
            Console.Error.WriteLine("GrassMasterStub: " + message);
        }

        static void Send(byte[] bytes)
        {
            lock (output)
            {
                output.Write(bytes, 0, bytes.Length);
                output.Flush();
            }
        }

        static void SendLine(string line)
        {
            Send(Encoding.ASCII.GetBytes(line + "\r\n"));
        }

        /// <summary>
        /// A command runs from its '$' to the end of the line; bytes before it are ignored.
        /// </summary>
        static void TextCommand(string line)
        {
            int start = line.IndexOf('$');
            if (start < 0)
            {
                return;
            }
            string command = line.Substring(start).TrimEnd('\r');
            Log("received " + command);

            if (command == "$0")
            {
                SendLine("#0");
            }
            else if (command == "$V")
            {
                SendLine("#V2.14");
            }
            else if (command == "$D")
            {
                stopDump = false;
                new Thread(Dump) { IsBackground = true }.Start();
            }
            else if (command == "$C")
            {
                stopDump = true;
            }
            else if (command.StartsWith("$1,"))
            {
                paddockList.Add(command.Substring(3));
                Log("paddock list now holds " + paddockList.Count + ":\n  " + string.Join("\n  ", paddockList));
                SendLine("#0");
            }
            else if (command == "$B")
            {
                SendLine("#B");
                bootloaderMode = true;
                Log("bootloader mode");
            }
        }

        static void Dump()
        {
            foreach (string line in dumpLines)
            {
                if (stopDump)
                {
                    Log("dump stopped");
                    return;
                }
                SendLine(line);
                Thread.Sleep(2);
            }
            Log("dump sent, " + dumpLines.Length + " lines");
        }

        #region Bootloader

        static ushort Crc16(IEnumerable<byte> data)
        {
            ushort crc = 0;
            foreach (byte b in data)
            {
                crc = (ushort)((crc >> 8) | (crc << 8));
                crc ^= b;
                crc ^= (ushort)((crc & 0xff) >> 4);
                crc ^= (ushort)(crc << 12);
                crc ^= (ushort)((crc & 0xff) << 5);
            }
            return crc;
        }

        static void SendFrame(List<byte> payload)
        {
            List<byte> frame = new List<byte> { STX };
            foreach (byte b in payload)
            {
                if (b == STX || b == ETX || b == DLE)
                {
                    frame.Add(DLE);
                }
                frame.Add(b);
            }
            frame.Add(ETX);
            Send(frame.ToArray());
        }

        static void SendFrameWithCrc(List<byte> payload)
        {
            ushort crc = Crc16(payload);
            payload.Add((byte)crc);
            payload.Add((byte)(crc >> 8));
            SendFrame(payload);
        }

        static void BootloaderCommand(byte[] frame)
        {
            if (frame.Length < 3 || Crc16(frame.Take(frame.Length - 2)) != (frame[frame.Length - 2] | frame[frame.Length - 1] << 8))
            {
                Log("bootloader frame with a bad CRC: " + BitConverter.ToString(frame));
                return;
            }
            byte command = frame[0];
            int address = frame.Length >= 4 ? frame[1] | frame[2] << 8 | frame[3] << 16 : 0;

            switch (command)
            {
                case 0x00:
                    Log("bootloader info");
                    int size = FlashSize - BootloaderStart;
                    SendFrameWithCrc(new List<byte> { (byte)size, (byte)(size >> 8), 1, 2, 0xFF, 0x01, (byte)BootloaderStart, (byte)(BootloaderStart >> 8), (byte)(BootloaderStart >> 16) });
                    break;
                case 0x03:
                    int eraseEnd = Math.Min(BootloaderStart, address + frame[5] * BlockSize);
                    Log("erase 0x" + address.ToString("X5") + " to 0x" + eraseEnd.ToString("X5"));
                    for (int i = address; i < eraseEnd; i++)
                    {
                        flash[i] = 0xFF;
                    }
                    SaveFlash();
                    SendFrameWithCrc(new List<byte> { 0x03 });
                    break;
                case 0x04:
                    byte[] data = frame.Skip(6).Take(frame.Length - 8).ToArray();
                    Log("write 0x" + address.ToString("X5") + ", " + data.Length + " bytes");
                    Array.Copy(data, 0, flash, address, Math.Min(data.Length, BootloaderStart - address));
                    SaveFlash();
                    SendFrameWithCrc(new List<byte> { 0x04 });
                    break;
                case 0x01:
                    int length = frame[5] | frame[6] << 8;
                    Log("read 0x" + address.ToString("X5") + ", " + length + " bytes");
                    SendFrameWithCrc(flash.Skip(address).Take(length).ToList());
                    break;
                case 0x02:
                    int blocks = frame[5] | frame[6] << 8;
                    Log("CRCs of " + blocks + " blocks from 0x" + address.ToString("X5"));
                    List<byte> crcs = new List<byte>();
                    for (int i = 0; i < blocks; i++)
                    {
                        ushort crc = Crc16(flash.Skip(address + i * BlockSize).Take(BlockSize));
                        crcs.Add((byte)crc);
                        crcs.Add((byte)(crc >> 8));
                    }
                    SendFrame(crcs);
                    break;
                case 0x08:
                    Log("run application: back in text mode");
                    bootloaderMode = false;
                    break;
                default:
                    Log("unknown bootloader command " + command);
                    break;
            }
        }

        static void SaveFlash()
        {
            if (flashFile != null)
            {
                File.WriteAllBytes(flashFile, flash);
            }
        }

        #endregion
    }
}
