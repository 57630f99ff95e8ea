/*
 * Checks the main window's firmware features against a meter started on Meter.Port: reading the
 * version, installing an Intel HEX file through the bootloader, verifying flash and CRCs, and
 * refusing a bad file. Setup runs first in each test; it resets settings to a manual connection on
 * Meter.Port and closes any open port. WriteHexFile builds the file from Record lines and returns
 * the image that the meter's flash file is compared with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GrassTrack.Properties;
using GrassTrack.Serial_Classes;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class FirmwareTests
    {
        static void Setup()
        {
            // Reading MainWindow.Form builds the shared main window on first use, before settings
            // and the serial manager are changed under it.
            GrassTrackForm form = MainWindow.Form;
            Settings.Default.Reset();
            Settings.Default.SerialConnectionType = SerialConnectionType.Manual;
            Settings.Default.ManualConnectionPort = Meter.Port;
            SerialManager.CloseSerialPort();
            SerialManager.SetTimeout(GrassMasterVersion.PRO);
        }

        /// <summary>
        /// Builds one Intel HEX record from the byte count, the 16-bit address high byte first, the
        /// type, the data, and a checksum that makes all bytes sum to zero modulo 256. For
        /// Record(0, 1, empty), the bytes 00 00 00 01 sum to 1, so the checksum is FF and the line
        /// is ":00000001FF".
        /// </summary>
        static string Record(int address, int type, IEnumerable<byte> data)
        {
            // Only the low 16 bits of address are kept, and higher bits go in a type 4 record; a
            // count above 255 would wrap.
            List<byte> bytes = new List<byte> { (byte)data.Count(), (byte)(address >> 8), (byte)address, (byte)type };
            bytes.AddRange(data);
            bytes.Add((byte)-bytes.Sum(b => b));
            return ":" + BitConverter.ToString(bytes.ToArray()).Replace("-", "");
        }

        /// <summary>
        /// An Intel HEX file of 2 KiB at 0x00000 and 2 KiB at 0x12000, whose data holds the pairs
        /// 05 0F, 05 04 and 05 05; returns the flash it should leave below the bootloader.
        /// </summary>
        static byte[] WriteHexFile(string path, string extraRecord = null)
        {
            // Bytes the file never sets stay 0xFF, so the image is 0xFF outside the two 2 KiB
            // blocks.
            byte[] flash = Enumerable.Repeat((byte)0xFF, 0x1FD00).ToArray();
            Random random = new Random(3);
            List<string> lines = new List<string>();
            foreach (int start in new[] { 0x00000, 0x12000 })
            {
                byte[] data = new byte[2048];
                random.NextBytes(data);
                new byte[] { 5, 0x0F, 5, 4, 5, 5 }.CopyTo(data, 100);
                data.CopyTo(flash, start);
                // A type 4 record sets the upper 16 address bits. For 0x12000 its data is 00 01,
                // and the data records that follow carry (0x12000 + i) & 0xFFFF, starting at
                // 0x2000.
                lines.Add(Record(0, 4, new[] { (byte)0, (byte)(start >> 16) }));
                // Each block becomes 128 records of 16 bytes.
                for (int i = 0; i < data.Length; i += 16)
                {
                    lines.Add(Record((start + i) & 0xFFFF, 0, data.Skip(i).Take(16)));
                }
            }
            if (extraRecord != null)
            {
                // Index 5 comes after the first type 4 record and four data records, so the extra
                // record sits inside the first block, after its first 64 bytes.
                lines.Insert(5, extraRecord);
            }
            lines.Add(Record(0, 1, new byte[0]));
            File.WriteAllLines(path, lines);
            return flash;
        }

        [Fact]
        public void VersionIsReadKeptAndShown()
        {
            Setup();
            using (new Meter("pro.txt"))
            using (MessageBoxCloser closer = new MessageBoxCloser())
            {
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText.Contains("connected on " + Meter.Port));
                MainWindow.Call("mi_firmwareVersion_Click", null, EventArgs.Empty);
                Assert.Contains("GrassMaster Pro firmware version: 2.14", closer.Texts.ToString());
                Assert.Equal(2.14f, Settings.Default.GrassMasterProCurrentFirmwareVersion);
                // The meter's "2.14" reads the same where the decimal separator is a comma.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                try
                {
                    Assert.Equal(2.14f, SerialManager.GetGMPFirmwareVersion());
                }
                finally
                {
                    // Restored in finally so that a failed assertion does not leave later tests in
                    // the French culture.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
            // The meter was disposed at the end of the using above, so the same click now gets no
            // answer.
            using (MessageBoxCloser closer = new MessageBoxCloser())
            {
                MainWindow.Call("mi_firmwareVersion_Click", null, EventArgs.Empty);
                Assert.Contains("The GrassMaster Pro did not answer.", closer.Texts.ToString());
            }
        }

        [Fact]
        public void UpdateInstallsTheHexFileInTheMetersFlash()
        {
            Setup();
            string hexFile = Path.GetTempFileName();
            byte[] expected = WriteHexFile(hexFile);
            using (Meter meter = new Meter("pro.txt"))
            {
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText.Contains("connected on " + Meter.Port));
                // The background worker's DoWork runs here on the test thread, so the update
                // finishes before the asserts.
                MainWindow.Call("bw_firmware_DoWork", null, new DoWorkEventArgs(hexFile));

                Assert.Equal("Firmware update successful.", MainWindow.Field<string>("downloadStatus"));
                Assert.Equal(100, Bootloader.FirmwareUpdateProgress());
                Assert.Equal(expected, File.ReadAllBytes(meter.FlashFile).Take(expected.Length));
                // The meter runs its application again.
                Assert.True(SerialManager.GrassMasterProIsPoweredOn());
            }
            File.Delete(hexFile);
        }

        [Fact]
        public void ReadBackIsCheckedByteForByteAndASilentBootloaderFailsTheCrcCheck()
        {
            Setup();
            using (new Meter("pro.txt"))
            {
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText.Contains("connected on " + Meter.Port));
                SerialManager.WriteLine("$B");
                Assert.Contains("#B", SerialManager.ReadLine());
                Assert.True(Bootloader.IsResponsive());
                // A block whose CRC's high byte is 05, so its read-back frame ends DLE 05 ETX.
                byte[] block = Enumerable.Repeat((byte)0xFF, 64).ToArray();
                // Bytes 0 and 2 take the counter's low and high bytes, while byte 1 is left alone,
                // so flipping it below changes exactly one bit.
                for (int i = 0; CRC.crc16(block) >> 8 != 5; i++)
                {
                    block[0] = (byte)i;
                    block[2] = (byte)(i >> 8);
                }
                Assert.Equal(0, Bootloader.WriteFlashMemory(0, block));
                Assert.Equal(0, Bootloader.VerifyFlashMemory(0, block));
                block[1] ^= 1;
                Assert.Equal(1, Bootloader.VerifyFlashMemory(0, block));

                // Back in text mode, the meter leaves the CRC request unanswered.
                Bootloader.StartApplicationFirmware();
                Assert.Equal(1, Bootloader.VerifyCRCs());
            }
        }

        [Fact]
        public void UnknownRecordTypeOrNoMeterFailsAndLeavesTheFlash()
        {
            Setup();
            string hexFile = Path.GetTempFileName();
            // Four data records come before the type 3 record, yet the flash file must stay empty,
            // so the file has to be refused before any write.
            WriteHexFile(hexFile, Record(0, 3, new byte[4]));
            using (Meter meter = new Meter("pro.txt"))
            {
                MainWindow.TickUntil(() => SerialManager.GrassMasterStatusText.Contains("connected on " + Meter.Port));
                Assert.Equal(1, SerialManager.InstallFirmware(hexFile));
                Assert.Equal(0, new FileInfo(meter.FlashFile).Length);
            }
            // With the meter gone and the port closed, the same worker call must report failure.
            SerialManager.CloseSerialPort();
            MainWindow.Call("bw_firmware_DoWork", null, new DoWorkEventArgs(hexFile));
            Assert.Equal("Firmware update failed.", MainWindow.Field<string>("downloadStatus"));
            File.Delete(hexFile);
        }
    }
}
