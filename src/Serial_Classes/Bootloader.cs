/*
 * Programs flash memory through a serial bootloader from an Intel HEX file, and turns downloaded
 * device text lines into CSV files. Each bootloader command is built as payload bytes and given a
 * CRC16 from the CRC class. It is then DLE-stuffed, wrapped in STX/ETX and sent over
 * GT_Manager.GrassMaster_SerialPort by Write, while ReadResponse reads, unstuffs and CRC-checks
 * each reply. LoadBootloaderInfo must run before WriteHexFileToApplicationMemory, because it sets
 * BOOTLOADER_START, the end of the area that is erased and written. The write fills the shared
 * FLASHMEMORY image, which VerifyCRCs then compares against the device. SerialDownloadProcessor
 * collects lines through AddData, checks them and writes them out as a read-only CSV file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Timers;
using System.Threading;
using System.Globalization;

namespace GrassTrack.Serial_Classes
{
    /// <summary>
    /// All bootloader state lives in static fields that every caller shares; each programming run
    /// resets updateProgress and rebuilds FLASHMEMORY.
    /// </summary>
    public static class Bootloader
    {
        //byte[] declarations are IN LITTLE ENDIAN FORMAT. whereas uint, ushort are declared in BIG ENDIAN format to match Bootloader flash formatting.
        static byte STX = 0x0F;
        /// <summary>
        /// STX opens every frame and ETX closes it. A DLE is placed before any payload or CRC byte
        /// equal to STX, ETX or DLE, so the receiver does not take it for a delimiter.
        /// </summary>
        static byte ETX = 0x04;
        static byte DLE = 0x05;
        static byte CMD_RBI  = 0x00;//# read bootloader information
        static byte CMD_RFM  = 0x01;//# read flash memory
        static byte CMD_RCFM = 0x02;//# read crc of flash memory
        static byte CMD_EFM  = 0x03;//# erase flash memory
        static byte CMD_WFM  = 0x04;//# write flash memory
        static byte CMD_REP  = 0x05;//# read eeprom
        static byte CMD_WEP  = 0x06;//# write eeprom
        static byte CMD_WCF  = 0x07;//# write crc of flash memory
        static byte CMD_RAF  = 0x08;//# run app firmware

        /// <summary>
        /// Set by LoadBootloaderInfo as major byte plus minor byte / 100.
        /// </summary>
        static double BOOTLOADER_VERSION = 0;
        static double BOOTLOADER_COMMANDMASK = 0;
        static int BOOTLOADER_SIZE = 0;
        /// <summary>
        /// Length of the host-side image; a HEX data record addressed at or past this many bytes
        /// makes the array index in the loader throw.
        /// </summary>
        static uint FLASHMEMORY_SIZE = 131072;
        /// <summary>
        /// 64-byte blocks are the unit for writes, for the has-data flags in the HEX loader and for
        /// each CRC compared in VerifyCRCs.
        /// </summary>
        static uint WRITE_FLASH_BLOCKSIZE = 64;
        static uint ERASE_FLASH_BLOCKSIZE = 64;
        static uint BOOTLOADER_END_GPR = 3936;
        /// <summary>
        /// End of the application area; it stays 0 until LoadBootloaderInfo runs, and with 0 the
        /// erase and write loops in WriteHexFileToApplicationMemory do nothing.
        /// </summary>
        static uint BOOTLOADER_START = 0;
        /// <summary>
        /// Image of the whole flash built by WriteHexFileToApplicationMemory and read again by
        /// VerifyCRCs, so VerifyCRCs needs a prior load.
        /// </summary>
        static byte[] FLASHMEMORY;
        /// <summary>
        /// Percentage 0–100 written only by WriteHexFileToApplicationMemory: 0–10 while erasing,
        /// 10–95 while writing, 100 when done.
        /// </summary>
        static int updateProgress = 0;

        /// <summary>
        /// Cursor used only by VerifyCRCs, which resets it to 0 on every call.
        /// </summary>
        static uint FLASHMEMORY_INDEX = 0;

        public static int FirmwareUpdateProgress()
        {
            return updateProgress;
        }

        /// <summary>
        /// Sends three STX bytes and expects one STX echoed back. A reply of any other byte leads
        /// to another attempt, up to three, while an exception ends the check at once.
        /// </summary>
        public static bool IsResponsive()
        {
            int tries = 3;//3 tries
            for (int i = 0; i < tries; i++)
            {
                try
                {
                    // Stale bytes in the buffers would otherwise be read as the reply.
                    SerialManager.ClearSerialBuffers();
                    Write(new byte[] { STX });
                    Write(new byte[] { STX });
                    Write(new byte[] { STX });
                    Thread.Sleep(100);

                    // Reads only one byte after the 100 ms pause; a port read timeout surfaces as
                    // an exception and lands in the catch.
                    byte reply = (byte)GT_Manager.GrassMaster_SerialPort.ReadByte();

                    if (reply == STX)
                    {
                        Console.WriteLine("GT: Bootloader is responsive.");
                        return true;
                    }
                }
                catch
                {
                    // Returns false on the first exception, without using the remaining tries.
                    Console.WriteLine("GT: Bootloader is unresponsive.");
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Every call sleeps 50 ms after sending, so IsResponsive spends 150 ms on its three STX
        /// bytes before its own 100 ms pause.
        /// </summary>
        private static void Write(params byte[] bytes)
        {
            GT_Manager.GrassMaster_SerialPort.Write(bytes, 0, bytes.Length);
            Thread.Sleep(50);
        }

        /// <summary>
        /// Sends the read-info command and parses fixed offsets in the unstuffed reply, where index
        /// 0 is STX. Returns 1 on a timeout or CRC failure, or 0 after storing size, version and
        /// start address.
        /// </summary>
        public static int LoadBootloaderInfo() {
            SerialManager.ClearSerialBuffers();
            Write(new byte[] { STX, CMD_RBI, 0x00, 0x00, ETX });

            var response = ReadResponse(true);

            if (response == null) {
                Console.Write("GT: Bootloader information request FAILED.       Response timed out.");
                return 1;
            }

            // Little-endian 16-bit value: bytes 0x00, 0x10 at indices 1 and 2 give 0x1000 = 4096.
            BOOTLOADER_SIZE = response[1] | (response[2] << 8);
            // Indices 3 and 4 are major and minor: bytes 1 and 25 give 1.25.
            BOOTLOADER_VERSION = response[3] + (response[4] / 100.0);
            // 24-bit little-endian address from indices 7–9: bytes 0x00, 0xF0, 0x01 give 0x01F000,
            // which bounds the erase and write loops below.
            BOOTLOADER_START = (uint)(response[7] | (response[8] << 8) | (response[9] << 16));

            Console.WriteLine("GT: Bootloader information request successful.");

            return 0;
        }

        /// <summary>
        /// Reads an Intel HEX file into FLASHMEMORY (0xFF where the file has no data), erases the
        /// application area below the bootloader, then writes and verifies every 64-byte block that
        /// the file's data touches. Returns 0 on success, 1 on an unexpected record type, 2 when an
        /// erase fails, 3 when a write fails and 4 when a verify fails.
        /// </summary>
        public static int WriteHexFileToApplicationMemory(string HexFile) {
            updateProgress = 0;
            // Bytes the file never covers stay 0xFF, and VerifyCRCs computes its block CRCs over
            // these too.
            FLASHMEMORY = Enumerable.Repeat((byte)0xFF, (int)FLASHMEMORY_SIZE).ToArray();
            // One flag per 64-byte block: 131072 / 64 = 2048 flags, set for any block that gets
            // even one data byte.
            bool[] blockHasData = new bool[FLASHMEMORY_SIZE / WRITE_FLASH_BLOCKSIZE];
            uint extendedAddress = 0;

            foreach (string line in File.ReadAllLines(HexFile)) {
                // Blank lines and any text not starting with ':' are ignored.
                if (!line.StartsWith(":")) {
                    continue;
                }
                // Record: length, address high and low, type, data..., checksum.
                byte[] record = ConvertHexStringToByteArray(line.Trim().Substring(1));
                // Record address plus the current extended base: base 0x10000 and record address
                // 0x0100 give 0x10100.
                uint address = extendedAddress + (uint)((record[1] << 8) | record[2]);

                if (record[3] == 0x00) {
                    // record[0] is the data byte count, and the data starts at index 4, after the
                    // count, the two address bytes and the type.
                    for (uint i = 0; i < record[0]; i++) {
                        FLASHMEMORY[address + i] = record[4 + i];
                        blockHasData[(address + i) / WRITE_FLASH_BLOCKSIZE] = true;
                    }
                }
                else if (record[3] == 0x01) {
                    // Type 01 ends the file; later lines are not read.
                    break;
                }
                else if (record[3] == 0x02) {
                    // Type 02 shifts a segment value left 4 bits: 0x1000 gives base 0x10000.
                    extendedAddress = (uint)((record[4] << 8) | record[5]) << 4;
                }
                else if (record[3] == 0x04) {
                    // Type 04 supplies the upper 16 bits: 0x0001 gives base 0x10000.
                    extendedAddress = (uint)((record[4] << 8) | record[5]) << 16;
                }
                else {
                    // Any other record type returns 1 before anything is erased on the device.
                    return 1;
                }
            }

            // The erase count is a byte, so the area is erased 255 pages at a time.
            for (uint address = 0; address < BOOTLOADER_START; address += 255 * ERASE_FLASH_BLOCKSIZE) {
                // Erases up to 255 pages per command. With BOOTLOADER_START 32768 (512 pages), the
                // passes erase 255, 255 and then (32768 − 32640) / 64 = 2 pages.
                uint pages = Math.Min(255, (BOOTLOADER_START - address) / ERASE_FLASH_BLOCKSIZE);
                if (EraseFlashMemory(address, (byte)pages) != 0) {
                    return 2;
                }
                // Erase progress spans 0–10. In the 32768 example the passes report 10·16320/32768
                // = 4, then 9, then 10.
                updateProgress = (int)(10 * (address + pages * ERASE_FLASH_BLOCKSIZE) / BOOTLOADER_START);
            }

            for (uint address = 0; address < BOOTLOADER_START; address += WRITE_FLASH_BLOCKSIZE) {
                // Blocks with no file data are neither written nor read back; they stay as the
                // erase left them.
                if (!blockHasData[address / WRITE_FLASH_BLOCKSIZE]) {
                    continue;
                }
                byte[] block = new byte[WRITE_FLASH_BLOCKSIZE];
                Array.Copy(FLASHMEMORY, address, block, 0, WRITE_FLASH_BLOCKSIZE);
                if (WriteFlashMemory(address, block) != 0) {
                    return 3;
                }
                // Reads back each block right after writing it, so a failure is reported for the
                // first bad block instead of after the whole image.
                if (VerifyFlashMemory(address, block) != 0) {
                    return 4;
                }
                // Write progress spans 10–95. Address 16384 of 32768 gives 10 + 85·16384/32768 =
                // 52.
                updateProgress = 10 + (int)(85 * (ulong)address / BOOTLOADER_START);
            }

            // A final whole-image CRC comparison; a mismatch returns the same code 4 as a block
            // verify failure.
            if (VerifyCRCs() != 0) {
                return 4;
            }
            updateProgress = 100;
            return 0;
        }

        /// <summary>
        /// Reads one framed reply byte by byte until an ETX that a DLE does not escape, so an
        /// escaped ETX inside the payload does not end the frame. Returns null when a read throws
        /// (for example a serial timeout) or, with CheckCRCs set, when the CRC does not match.
        /// </summary>
        private static byte[] ReadResponse(bool CheckCRCs) {
            List<byte> responseBytes = new List<byte>();

            bool done = false;
            bool escaped = false;
            while (!done) { 
                try{
                    responseBytes.Add((byte)GT_Manager.GrassMaster_SerialPort.ReadByte());
                }
                catch(Exception) {
                    // Any read exception, such as a timeout, discards the bytes already read.
                    return null;
                }

                // The Count > 1 test means a lone first byte can never end the frame. A DLE escapes
                // only the byte after it, so an escaped DLE followed by ETX ends the frame.
                if (responseBytes.Count > 1 && responseBytes[responseBytes.Count - 1] == ETX && !escaped) {
                    done = true;
                }
                // Tracks whether the byte just read is an escaping DLE. In DLE DLE ETX the second
                // DLE clears the flag, so the ETX still ends the frame.
                escaped = !escaped && responseBytes[responseBytes.Count - 1] == DLE;
            }

            //Remove any 'Character Stuffing' bytes.
            for (int count = 0; count < responseBytes.Count; count++) {
                // Drops a DLE that sits just before a STX, ETX or DLE, turning escaped pairs back
                // into the single byte the sender meant.
                if (responseBytes[count] == STX || responseBytes[count] == ETX || responseBytes[count] == DLE) {

                    if (count > 0) {
                        if (responseBytes[count - 1] == DLE) {
                            responseBytes.RemoveAt(count - 1);
                        }
                    }
                }
            }

            //Check CRC
            if (CheckCRCs) {
                List<byte> responseWithoutSTXETXandCRC = new List<byte>(responseBytes);
                // Removes CRC low, CRC high and ETX from the end, then STX from the front. An
                // 8-byte frame leaves a 4-byte payload, the same bytes the sender hashed.
                responseWithoutSTXETXandCRC.RemoveRange((responseWithoutSTXETXandCRC.Count - 1 - 2), 3);
                responseWithoutSTXETXandCRC.RemoveAt(0);

                var crc = CRC.crc16(responseWithoutSTXETXandCRC.ToArray());
                // The CRC arrives low byte first: 0x34 then 0x12 gives 0x1234.
                UInt16 receivedCrc = (UInt16)(responseBytes[responseBytes.Count - 1 - 2] + (responseBytes[responseBytes.Count - 1 - 1] * 256));

                if (crc != receivedCrc) {
                    Console.WriteLine("GT: Bootloader response error --> The calculated CRC and the received CRC of the bootloader response packet do not match.");

                    return null;
                }
            }

            // The returned frame still starts with STX and ends with CRC and ETX; callers index
            // into it or strip these bytes themselves.
            return responseBytes.ToArray();
        }

        /// <summary>
        /// Erases PAGESL pages of ERASE_FLASH_BLOCKSIZE bytes starting at ADDRESS. Returns 0 only
        /// when the reply echoes CMD_EFM in a five-byte frame; returns 1 otherwise.
        /// </summary>
        public static int EraseFlashMemory(uint ADDRESS, byte PAGESL) {
            //PAGESL = (Erase size in bytes) / 64 .     --64 is the Atxmega Erase Page Size
            
            List<byte> bytes = new List<byte>();
            // The address goes out as 24 bits, low byte first; bits above 23 are dropped by these
            // casts.
            byte LOWER = (byte)(ADDRESS);
            byte MID = (byte)(ADDRESS >> 8);
            byte UPPER = (byte)(ADDRESS >> 16);

            bytes.Add(CMD_EFM);
            bytes.Add(LOWER);
            bytes.Add(MID);
            bytes.Add(UPPER);
            // The payload is the command, three address bytes, a zero byte and the page count; the
            // CRC is computed over exactly these six bytes before any stuffing.
            bytes.Add(0x00);
            bytes.Add(PAGESL);

            UInt16 crc = CRC.crc16(bytes.ToArray());
            // The CRC is sent low byte first, the same order ReadResponse expects in replies.
            bytes.Add((byte)(crc & 0xff));
            bytes.Add((byte)(crc >> 8));

            //char-stuffing
            List<int> indexes = new List<int>();
            for (int i = 0; i < bytes.Count; i++) {
                if (bytes[i] == STX || bytes[i] == ETX || bytes[i] == DLE) {
                    indexes.Add(i);
                }
            }
            // Adding i accounts for the DLEs already inserted. For [A, 0x04, B, 0x0F] the indexes
            // are 1 and 3, and the result is [A, DLE, 0x04, B, DLE, 0x0F].
            for (int i = 0; i < indexes.Count(); i++) {
                bytes.Insert(indexes[i] + i, DLE);
            }

            // The framing bytes are added after stuffing, so they are the only unescaped STX and
            // ETX in the frame.
            bytes.Insert(0, STX);
            bytes.Add(ETX);

            Console.Write("GT: Bootloader ERASING FLASH MEMORY AT 0x" + BitConverter.ToString(new byte[] { UPPER, MID, LOWER }) + " (" + (PAGESL * ERASE_FLASH_BLOCKSIZE) + " bytes) : ");
            SerialManager.ClearSerialBuffers();
            Write(bytes.ToArray());

            var response = ReadResponse(true);

            if (response == null) {
                Console.Write("FAILED!!!            NO RESPONSE          TIMED OUT\n");
                return 1;
            }

            // After unstuffing, an acknowledgement is STX, command, CRC low, CRC high, ETX, so ETX
            // sits at index 4.
            if (response[0] == STX && response[1] == CMD_EFM && response[4] == ETX) {
                Console.Write("SUCCESSFUL\n");
                return 0;
            }
            else { 
                Console.Write("FAILED!!!     Bootloader did not respond as expected. CMD_EFM\n");

                return 1;
            }
        }

        public static int WriteFlashMemory(uint ADDRESS, byte[] DATA) {
            // Page count rounded up: 64 bytes give 1, and 100 bytes would give 2.
            byte PAGESL = (byte)Math.Ceiling((float)DATA.Length / WRITE_FLASH_BLOCKSIZE);                 //PAGESL = (Erase size in bytes) / 64 .     --64 is the Atxmega Erase Page Size
            List<byte> bytes = new List<byte>();
            byte LOWER = (byte)(ADDRESS);
            byte MID = (byte)(ADDRESS >> 8);
            byte UPPER = (byte)(ADDRESS >> 16);
            bytes.Add(CMD_WFM);
            bytes.Add(LOWER);
            bytes.Add(MID);
            bytes.Add(UPPER);
            bytes.Add(0x00);
            bytes.Add(PAGESL);
            // The data follows the six header bytes and is included in the CRC and in the stuffing
            // pass.
            foreach (byte b in DATA) {
                bytes.Add(b);
            }
            UInt16 crc = CRC.crc16(bytes.ToArray());
            bytes.Add((byte)(crc & 0xff));
            bytes.Add((byte)(crc >> 8));

            //char-stuffing
            List<int> indexes = new List<int>();
            for (int i = 0; i < bytes.Count; i++) {
                if (bytes[i] == STX || bytes[i] == ETX || bytes[i] == DLE) {
                    indexes.Add(i);
                }
            }
            for (int i = 0; i < indexes.Count(); i++) {
                bytes.Insert(indexes[i] + i, DLE);
            }

            bytes.Insert(0, STX);
            bytes.Add(ETX);

            Console.Write("GT: Bootloader WRITING FLASH MEMORY AT 0x" + BitConverter.ToString(new byte[] { (byte)(ADDRESS >> 16), (byte)(ADDRESS >> 8), (byte)(ADDRESS) }) + " (" + (PAGESL * WRITE_FLASH_BLOCKSIZE) + " bytes) : ");

            SerialManager.ClearSerialBuffers();
            Write(bytes.ToArray());

            var response = ReadResponse(true);
            if (response == null) {
                Console.Write("FAILED!!!            NO RESPONSE          TIMED OUT\n");
                return 1;
            }
            // The same five-byte acknowledgement check as the erase, here with CMD_WFM echoed.
            if (response[0] == STX && response[1] == CMD_WFM && response[4] == ETX) {
                Console.Write("SUCCESSFUL\n");
                return 0;
            }
            else {
                Console.Write("FAILED!!!     Bootloader did not respond as expected. CMD_WFM\n");

                return 1;
            }
        }

        /// <summary>
        /// Asks the device to read back bytesToCompare.Length bytes at ADDRESS, prints expected and
        /// received words, and compares them. Returns 1 on no reply or any mismatch, or 0 when
        /// every word matches.
        /// </summary>
        public static int VerifyFlashMemory(uint ADDRESS, byte[] bytesToCompare) {
            List<byte> bytes = new List<byte>();
            byte LOWER = (byte)(ADDRESS);
            byte MID = (byte)(ADDRESS >> 8);
            byte UPPER = (byte)(ADDRESS >> 16);

            bytes.Add(CMD_RFM);
            bytes.Add(LOWER);
            bytes.Add(MID);
            bytes.Add(UPPER);
            bytes.Add(0x00);

            //SIZE
            bytes.Add((byte)(bytesToCompare.Length & 0xff));				//Take only uint value, bitwise AND with 0xFF
            bytes.Add((byte)((bytesToCompare.Length >> 8) & 0xff)); 		//Shift the uint value right 8 bits (to get the next 8 bits), then take only that value.

            UInt16 crc = CRC.crc16(bytes.ToArray());
            bytes.Add((byte)(crc & 0xff));
            bytes.Add((byte)(crc >> 8));

            //char-stuffing
            List<int> indexes = new List<int>();
            for (int i = 0; i < bytes.Count; i++) {
                if (bytes[i] == STX || bytes[i] == ETX || bytes[i] == DLE) {
                    indexes.Add(i);
                }
            }
            for (int i = 0; i < indexes.Count(); i++) {
                bytes.Insert(indexes[i] + i, DLE);
            }

            bytes.Insert(0, STX);
            bytes.Add(ETX);

            Console.Write("GT: Bootloader VERIFYING FLASH MEMORY AT 0x" + BitConverter.ToString(new byte[] { (byte)(ADDRESS >> 16), (byte)(ADDRESS >> 8), (byte)(ADDRESS) }) + " (" + bytesToCompare.Length + " bytes): ");

            Console.Write("\nExpected:\n");
            // Prints two bytes per step, high byte first, and starts a new address-prefixed line
            // every 16 bytes.
            for (int i = 0; i < bytesToCompare.Count(); i += 2) {
                if (i % 16 == 0) {
                    Console.Write("\n" + BitConverter.ToString(new byte[] { (byte)((ulong)ADDRESS + (ulong)i >> 16), (byte)((ulong)ADDRESS + (ulong)i >> 8), (byte)((ulong)ADDRESS + (ulong)i) }) + ": ");
                }
                Console.Write(BitConverter.ToString(bytesToCompare, i + 1, 1) + BitConverter.ToString(bytesToCompare, i, 1) + "  ");
            }

            //Actual Read
            Write(bytes.ToArray());

            // Waits 400 ms, then makes up to five ReadResponse attempts. A null reply on an
            // earlier attempt just tries again; only a null on the fifth reports a timeout.
            Thread.Sleep(400);
            int tries = 5;

            byte[] response = new byte[0];

            // The loop ends on the first non-null reply.
            for (int i = 0; i != tries; i++) {
                response = ReadResponse(true);

                if (response == null && i == tries - 1) {
                    Console.Write("\nFAILED!!!            NO RESPONSE          TIMED OUT\n");
                    return 1;
                }
                else if(response != null)
                    break;
            }

            List<byte> responseBytes = response.ToList();

            // Removes STX at the front and the CRC pair plus ETX at the end, leaving only the
            // flash bytes. ReadResponse has already removed the escapes.
            responseBytes.RemoveAt(0);
            responseBytes.RemoveAt(responseBytes.Count - 1);
            responseBytes.RemoveAt(responseBytes.Count - 1);
            responseBytes.RemoveAt(responseBytes.Count - 1);


            bool VerifyError = false;

            Console.Write("\n\nReceived:");
            for (int i = 0; i < responseBytes.Count(); i += 2) {
                if (i % 16 == 0) {
                    Console.Write("\n" + BitConverter.ToString(new byte[] { (byte)((ulong)ADDRESS + (ulong)i >> 16), (byte)((ulong)ADDRESS + (ulong)i >> 8), (byte)((ulong)ADDRESS + (ulong)i) }) + ": ");
                }

                //verrify error: both bytes of the word
                bool wordMatches = bytesToCompare[i] == responseBytes[i] && (i + 1 >= responseBytes.Count() || bytesToCompare[i + 1] == responseBytes[i + 1]);

                // A word is bracketed and fails if either byte differs. Expected 34 12 and
                // received 35 12 print as [1235]; a lone final byte is compared by itself.
                if (!wordMatches) {
                    Console.Write("[");
                    if (i + 1 < responseBytes.Count()) {
                        Console.Write(BitConverter.ToString(responseBytes.ToArray(), i + 1, 1) );
                    }
                    Console.Write(BitConverter.ToString(responseBytes.ToArray(), i, 1) + "] ");
                    VerifyError = true;
                }
                else {
                    Console.Write(BitConverter.ToString(responseBytes.ToArray(), i + 1, 1) + BitConverter.ToString(responseBytes.ToArray(), i, 1) + "  ");
                }
            }

            Console.WriteLine();
            // The result is returned only after every word is printed, so the whole received dump
            // is visible on failure.
            if (VerifyError) {
                return 1;
            }
            else { 
                Console.Write("SUCCESSFUL\n\n");
                return 0;
            }
        }

        /// <summary>
        /// Asks the device for a list of 16-bit CRCs and compares them in order with CRCs of
        /// 64-byte blocks of FLASHMEMORY from address 0.
        /// </summary>
        public static int VerifyCRCs() {
            List<byte> bytes = new List<byte>();
            byte CMD1 = 0x00; //CMD
            byte CMD2 = 0x00; //CMD
            byte CMD3 = 0x00; //CMD

            byte CMD4 = 0x00; //STARTING READ  - LOWER    
            byte CMD5 = 0xF4; //STARTING READ  - MID      
            byte CMD6 = 0x07; //STARTING READ  - UPPER

            bytes.Add(CMD_RCFM);
            bytes.Add(CMD1);
            bytes.Add(CMD2);
            bytes.Add(CMD3);
            bytes.Add(CMD4);
            bytes.Add(CMD5);
            bytes.Add(CMD6);

            UInt16 crc = CRC.crc16(bytes.ToArray());
            bytes.Add((byte)(crc & 0xff));
            bytes.Add((byte)(crc >> 8));

            bytes.Insert(0, STX);
            bytes.Add(ETX);

            SerialManager.ClearSerialBuffers();
            Write(bytes.ToArray());
 
            Console.Write("GT: Bootloader VERIFYING CRCS OF FLASH MEMORY : ");

            // CRC checking is off here; the reply body is parsed as a list of CRC values instead.
            var actual = ReadResponse(false);
            if (actual == null) {
                Console.Write("FAILED!!!            NO RESPONSE          TIMED OUT\n");
                return 1;
            }
            //convert to get 16 bit crcs
            List<byte> res = actual.ToList();
            // Only STX and ETX are stripped; every byte between them is paired up.
            res.RemoveAt(0);
            res.RemoveAt(res.Count - 1);

            List<UInt32> responseCRCs = new List<UInt32>();
            for (int i = 0; i < res.Count; i++) {
                // Each pair is little-endian: 0xCD then 0xAB gives 0xABCD.
                if ((i + 1) % 2 == 0)
                    responseCRCs.Add((UInt32)((res[i] * 256) + res[i - 1]));
            }

            //now calc flashmemory-index at 0
            List<UInt32> generatedCRCs = new List<UInt32>();
            // Walks the whole 131072-byte image in 64-byte steps, giving 2048 CRCs, including
            // blocks the HEX file left as 0xFF.
            FLASHMEMORY_INDEX = 0;

            while (FLASHMEMORY_INDEX < FLASHMEMORY.Length) {
                List<byte> block = FLASHMEMORY.ToList().GetRange((int)FLASHMEMORY_INDEX, (int)WRITE_FLASH_BLOCKSIZE);

                //CRC
                generatedCRCs.Add((UInt32)CRC.crc16(block.ToArray()));
                FLASHMEMORY_INDEX += WRITE_FLASH_BLOCKSIZE;
            }

            // Compares only as many CRCs as the device sent, from block 0 upward, and stops at the
            // first mismatch.
            for (int i = 0; i < responseCRCs.Count; i++) {
                if (responseCRCs[i] != generatedCRCs[i]) {
                    Console.Write("FAILED!!!            CRC MISMATCH OCCURED\n");
                    return 1;
                }
            }

            Console.Write("SUCCESSFUL\n");

            return 0;
        }

        public static int StartApplicationFirmware() {
            //COMMAND 0x08 = TELL BOOTLOADER TO START THE APPLICATION FIRMWARE:
            //8 = CMD_RAF

            try {
                // The CRC covers only the command byte, and no reply is read. The method returns 1
                // only if Write throws.
                UInt16 crc = CRC.crc16(new byte[] { CMD_RAF });
                Write(new byte[] { STX, CMD_RAF, (byte)(crc & 0xff), (byte)(crc >> 8), ETX });
            }
            catch {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Returns null for an odd-length string; otherwise each two characters become one byte.
        /// </summary>
        public static byte[] ConvertHexStringToByteArray(string hexString) {
            if (hexString.Length % 2 != 0) {
                return null;
            }

            byte[] HexAsBytes = new byte[hexString.Length / 2];
            for (int index = 0; index < HexAsBytes.Length; index++) {
                string byteValue = hexString.Substring(index * 2, 2);
                // "1A" parses to 26; a pair that is not hex makes byte.Parse throw.
                HexAsBytes[index] = byte.Parse(byteValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return HexAsBytes;
        }
    }

    /// <summary>
    /// CRC16 used both for outgoing frames and for checking replies and flash blocks, so both sides
    /// of the link must use the same function.
    /// </summary>
    static class CRC {
        /// <summary>
        /// Updates the CRC with one byte without a table. The swap, the shifts by 4, 12 and 5, and
        /// the 16-bit casts follow the CCITT polynomial x^16 + x^12 + x^5 + 1.
        /// </summary>
        public static ushort crc_calculate_byte(ushort crc, byte data)
        {
            crc = (ushort)((crc >> 8) | (crc << 8));
            crc ^= data;
            crc ^= (ushort)((crc & 0xff) >> 4);
            crc ^= (ushort)((crc << 8) << 4);
            crc ^= (ushort)(((crc & 0xff) << 4) << 1);

            return crc;
        }

        /// <summary>
        /// Starts from 0 and folds each byte in order, so an empty array gives 0.
        /// </summary>
        public static UInt16 crc16(byte[] data_p) {
            UInt16 i;
            UInt16 retVal = 0x00;

            for (i = 0; i < data_p.Length; i++) {
                retVal = crc_calculate_byte(retVal, data_p[i]);
            }

            return retVal;
        }
    }
    #region SerialDownloadProcessor

    /// <summary>
    /// Collects device text lines through AddData, validates them, and writes them to a timestamped
    /// read-only CSV file. Index 1 is treated as the header line throughout.
    /// </summary>
    class SerialDownloadProcessor {
        private List<string> downloadedLines = new List<string>();
        private CSVFileWriter csvWriter;

        /// <summary>
        /// Both flags are judged from the second line only. ElementAt(1) throws if fewer than two
        /// lines were added.
        /// </summary>
        public void CheckInitialDataIsValid(out bool headerLineInvalid, out bool dataGMTypeInvalid) {
            GrassMasterVersion GMType = GrassTrack.Properties.Settings.Default.GrassMasterType;

            //checks the second line of the input for the "Grass" text string to determine if it contains a valid header.
            if (downloadedLines.ElementAt(1).ToString().Contains("Grass")) {
                headerLineInvalid = false;
            }
            else {
                headerLineInvalid = true;
            }

            //checks the second line of the input for the "GrassMaster PRO", "GrassMaster 2", or "GrassMaster 1" text string to determine if it contains valid GM data.
            if (GMType == GrassMasterVersion.PRO&& downloadedLines.ElementAt(1).ToString().Contains("GrassMaster PRO")) {
                dataGMTypeInvalid = false;
            }
            else if (GMType == GrassMasterVersion.TWO && downloadedLines.ElementAt(1).ToString().Contains("GrassMaster 2")) {
                dataGMTypeInvalid = false;
            }
            else if (GMType == GrassMasterVersion.ONE && downloadedLines.ElementAt(1).ToString().Contains("GrassMaster 1")) {
                dataGMTypeInvalid = false;
            }
            else {
                dataGMTypeInvalid = true;
            }
        }

        public bool DataIs_GMP_V2() {
            // True when the header contains "PRO,2" anywhere; the same lines must already hold at
            // least two entries.
            if (downloadedLines[1].Contains("PRO,2")) {
                return true;
            }
            else {
                return false;
            }
        }

        //writes the data downloaded from the GM to a read-only CSV file in the application data "GrassTrack\CSV" folder.
        public void WriteInputDataToCSVFile() {
            string GMVersionStr = "";
            string saveFilename = "";
            // The three tests are independent, so if a header matched more than one, the last
            // match would decide the name and format.
            if (downloadedLines[1].Contains("GrassMaster PRO")) {
                GMVersionStr = "PRO";
                saveFilename = GenerateSaveFilename(GrassMasterVersion.PRO);
            }
            if (downloadedLines[1].Contains("GrassMaster 2")) {
                GMVersionStr = "II";
                saveFilename = GenerateSaveFilename(GrassMasterVersion.TWO);
            }
            if (downloadedLines[1].Contains("GrassMaster 1")) {
                GMVersionStr = "I";
                saveFilename = GenerateSaveFilename(GrassMasterVersion.ONE);
            }
            // With no model recognised, nothing is created and the lines are left unchanged.
            if (saveFilename == "") {
                Console.WriteLine("No filename was generated. Possibly unable to determine GM Device version?");
                return;
            }

            try {
                csvWriter = new CSVFileWriter(saveFilename);
            }
            catch (Exception e) {
                Console.WriteLine(e.ToString());
                Console.WriteLine("New CSV file could not be created.");
                return;
            }

            //remove empty lines from collection.
            for (int i = downloadedLines.Count - 1; i >= 0; i--) {
                if (string.IsNullOrWhiteSpace(downloadedLines[i])) {
                    downloadedLines.RemoveAt(i);
                }
            }

            //write data to CSV.
            for (int i = 0; i < downloadedLines.Count; i++) {
                if (GMVersionStr == "PRO") {
                    if (i == 0) {
                        // The PRO header becomes one cell: commas turn into spaces, and quotes,
                        // tabs and line breaks are removed.
                        downloadedLines[i] = downloadedLines[i].Replace(',', ' ');
                        downloadedLines[i] = Regex.Replace(downloadedLines[i], "\"", "");
                        downloadedLines[i] = Regex.Replace(downloadedLines[i], @"\t|\n|\r", "");

                        CSVRow csvRow1 = new CSVRow();
                        csvRow1.Add(downloadedLines[i]);
                        csvWriter.WriteRow(csvRow1);
                    }
                    else {
                        string strDL = downloadedLines[i];
                        // Each PRO record line loses its first three characters, is split on
                        // commas, and each field has its carriage return removed, giving one cell
                        // per field.
                        strDL = strDL.Remove(0, 3);

                        string[] strDL_array = strDL.Split(',');

                        CSVRow csvRow1 = new CSVRow();

                        foreach (var str in strDL_array) {
                            string NewStr = str.Replace("\r", "");
                            csvRow1.Add(NewStr);
                        }
                        csvWriter.WriteRow(csvRow1);
                    }
                }
                else if (GMVersionStr == "II" || GMVersionStr == "I") {
                    // Any line naming the device becomes a title row followed by a fixed Pad, DMT,
                    // CMR header row.
                    if (downloadedLines[i].Contains("GrassMaster")) {
                        CSVRow csvRow2 = new CSVRow();

                        string tmpStr = Regex.Replace(downloadedLines[i], @"\t|\n|\r", "");
                        // Only the capitalised "Ha" is changed; the rest of the title is kept
                        // after trimming.
                        tmpStr = tmpStr.Replace("Ha", "ha");
                        tmpStr = tmpStr.Trim();

                        csvRow2.Add(tmpStr);
                        csvWriter.WriteRow(csvRow2);

                        CSVRow csvRow1 = new CSVRow();
                        csvRow1.Add("Pad");
                        csvRow1.Add("DMT");
                        csvRow1.Add("CMR");
                        csvWriter.WriteRow(csvRow1);
                    }
                    else {
                        // Record lines are split on commas as they stand. FinalDataIsValid
                        // rewrites GM1/GM2 records into comma form in place, so it has to run
                        // first for these lines.
                        string[] strDL_array = downloadedLines[i].Split(',');
                        CSVRow csvRow1 = new CSVRow();

                        foreach (var str in strDL_array) {
                            csvRow1.Add(str);
                        }
                        csvWriter.WriteRow(csvRow1);
                    }
                }
            }

            //Close the file.
            csvWriter.Close();
            // The attribute is set after Close, so the writer has finished with the file before it
            // becomes read-only.
            File.SetAttributes(saveFilename, FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Same as the PRO path of WriteInputDataToCSVFile, except that the first row gains an
        /// empty cell and a units cell. The PRO file name is used without reading the header.
        /// </summary>
        public void WriteInputDataToCSVFile_GMP_V2_ONLY(bool unitsAreMetric) {
            string MeasurementUnits;
            if (unitsAreMetric) {
                MeasurementUnits = "Units : Metric";
            }
            else {
                MeasurementUnits = "Units : Imperial";
            }

            // The name is always PRO-style, whatever the header says.
            string saveFilename = GenerateSaveFilename(GrassMasterVersion.PRO);

            try {
                csvWriter = new CSVFileWriter(saveFilename);
            }
            catch (Exception e) {
                Console.WriteLine(e.ToString());
                Console.WriteLine("New CSV file could not be created.");
                return;
            }

            //remove empty lines from collection.
            for (int i = (downloadedLines.Count - 1); i >= 0; i--) {
                if (string.IsNullOrWhiteSpace(downloadedLines[i])) {
                    downloadedLines.RemoveAt(i);
                }
            }

            for (int i = 0; i < downloadedLines.Count; i++) {
                if (i == 0) {
                    downloadedLines[i] = downloadedLines[i].Replace(',', ' ');
                    downloadedLines[i] = Regex.Replace(downloadedLines[i], "\"", "");
                    downloadedLines[i] = Regex.Replace(downloadedLines[i], @"\t|\n|\r", "");

                    CSVRow csvRow1 = new CSVRow();
                    csvRow1.Add(downloadedLines[i]);
                    csvRow1.Add("");
                    csvRow1.Add(MeasurementUnits);
                    csvWriter.WriteRow(csvRow1);
                }
                else {
                    string strDL = downloadedLines[i];
                    strDL = strDL.Remove(0, 3);

                    string[] strDL_array = strDL.Split(',');

                    CSVRow csvRow1 = new CSVRow();

                    foreach (var str in strDL_array) {
                        string NewStr = str.Replace("\r", "");
                        csvRow1.Add(NewStr);
                    }
                    csvWriter.WriteRow(csvRow1);
                }
            }

            //Close the file.
            csvWriter.Close();
            File.SetAttributes(saveFilename, FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Builds prefix#HH_MM#DD_MM_YYYY.csv under the user's application data folder. PRO at hour
        /// 9, minute 5 starts "GMPDATA#09_05#".
        /// </summary>
        private static string GenerateSaveFilename(GrassMasterVersion ConnectedGMType) {
            string retFilename = "";

            if (ConnectedGMType == GrassMasterVersion.PRO) {
                retFilename += "GMPDATA#";
            }
            if (ConnectedGMType == GrassMasterVersion.TWO) {
                retFilename += "GM2DATA#";
            }
            if (ConnectedGMType == GrassMasterVersion.ONE) {
                retFilename += "GM1DATA#";
            }

            // Single-digit values get a leading zero, so hour 9 becomes "09" and hour 14 stays
            // "14"; minute, day and month follow the same rule.
            if (DateTime.Now.Hour.ToString().Length == 1) {
                retFilename += "0" + DateTime.Now.Hour + "_";
            }
            else {
                retFilename += DateTime.Now.Hour + "_";
            }

            if (DateTime.Now.Minute.ToString().Length == 1) {
                retFilename += "0" + DateTime.Now.Minute + "#";
            }
            else {
                retFilename += DateTime.Now.Minute + "#";
            }

            if (DateTime.Now.Day.ToString().Length == 1) {
                retFilename += "0" + DateTime.Now.Day + "_";
            }
            else {
                retFilename += DateTime.Now.Day + "_";
            }


            if (DateTime.Now.Month.ToString().Length == 1) {
                retFilename += "0" + DateTime.Now.Month + "_";
            }
            else {
                retFilename += DateTime.Now.Month + "_";
            }

            retFilename += DateTime.Now.Year + ".csv";
            retFilename = retFilename.Replace('/', '_');

            // The path uses forward slashes under the ApplicationData folder, inside
            // GrassTrack/CSV.
            string saveFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/GrassTrack/CSV/" + retFilename;

            return saveFilePath;
        }

        /// <summary>
        /// Checks that every line from the fourth onward carries a record number counting up from
        /// 1, as set by GrassMasterType. Returns false at the first gap; with two or three lines
        /// and no records it returns true.
        /// </summary>
        public bool FinalDataIsValid() {
            int expectedRecordNumber = 0;
            int lineCount = 0;

            // A download without its header line holds no data.
            if (downloadedLines.Count < 2) {
                return false;
            }

            for (int i = 0; i < downloadedLines.Count; i++) {
                string line = downloadedLines[i];
                lineCount++;

                // The first three lines are skipped. The fourth line must be record 1, the fifth
                // record 2, and so on.
                if (lineCount >= 4) {

                    expectedRecordNumber++;

                    if (GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE || GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO) {
                        // Rewrites a GM1/GM2 record in place: "PAD 3    DMT 12    CMR 45\r"
                        // becomes "3,12,45", which the CSV writer later splits.
                        line = line.Replace("PAD ", "");
                        line = line.Replace("    DMT ", ",");
                        line = line.Replace("    CMR ", ",");
                        line = line.Replace("\r", "");
                        line = line.Replace(" ", "");
                        downloadedLines[i] = line;
                    }

                    string[] substringLine = line.Split(',');
                    // A line with no comma, including a blank line, fails validation.
                    if (substringLine.Length < 2) {
                        return false;
                    }

                    int recordNumber = 0;

                    if (GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.PRO) {
                        // A field that does not parse leaves 0, which never equals an expected
                        // number of 1 or more, so it fails.
                        int.TryParse(substringLine[1], out recordNumber);
                        if (recordNumber != expectedRecordNumber) {
                            return false;
                        }
                    }
                    if (GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.ONE || GrassTrack.Properties.Settings.Default.GrassMasterType == GrassMasterVersion.TWO) {
                        // GM1/GM2 carry the record number in the first field, while PRO carries it
                        // in the second.
                        int.TryParse(substringLine[0], out recordNumber);
                        if (recordNumber != expectedRecordNumber) {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public void ClearData() {
            downloadedLines.Clear();
        }

        public void AddData(String lineIn) {
            // Lines are kept in arrival order, and every check and writer reads index 1 as the
            // header.
            downloadedLines.Add(lineIn);
        }
    #endregion SerialDownloadProcessor
    }
}
