// Stand-in for the vendor's ISP (in-system programming) library, which can't be had. It reads the
// ini and firmware files for real and runs the bootloader steps against a flash image held in
// memory, so that the update dialog's sequence runs through; no device is flashed.
using System;
using System.IO;

namespace CTUSBManager
{
    public class ISPSetup
    {
        private byte[] fileData = new byte[0];
        private readonly byte[][] programData = { new byte[0], new byte[0] };
        private readonly byte[][] flash = { new byte[0], new byte[0] };

        /// <summary>
        /// The value of key in [section] of the ini file at iniPath, or def.
        /// </summary>
        public string ReadIniData(string section, string key, string def, string iniPath)
        {
            if (!File.Exists(iniPath)) return def;
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(iniPath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    if (string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(eq + 1).Trim();
                }
            }
            return def;
        }

        /// <summary>
        /// 0 when the firmware file is read, -2 when it is missing, -3 when it is empty or
        /// unreadable.
        /// </summary>
        public int LoadMTPFile(string path)
        {
            if (!File.Exists(path)) return -2;
            try
            {
                fileData = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                return -3;
            }
            return fileData.Length == 0 ? -3 : 0;
        }

        /// <summary>
        /// The file's bytes are the program area (0); it carries no option bytes (area 1).
        /// </summary>
        public void LoadProgramData()
        {
            programData[0] = (byte[])fileData.Clone();
            programData[1] = new byte[0];
        }

        public int GetChecksum(int area)
        {
            int sum = 0;
            foreach (byte b in programData[0]) sum += b;
            if (area == 1)
            {
                foreach (byte b in programData[1]) sum += b;
            }
            return sum & 0xFFFF;
        }

        public bool ConnectToBootloader()
        {
            return true;
        }

        public bool EraseAllPage(int area)
        {
            flash[area] = new byte[programData[area].Length];
            for (int i = 0; i < flash[area].Length; i++) flash[area][i] = 0xFF;
            return true;
        }

        public bool BlankCheck(int area)
        {
            return Array.TrueForAll(flash[area], b => b == 0xFF);
        }

        public bool ProgramAllPage(int area)
        {
            flash[area] = (byte[])programData[area].Clone();
            return true;
        }

        public bool VerifyAllPage(int area)
        {
            return flash[area].AsSpan().SequenceEqual(programData[area]);
        }

        /// <summary>
        /// 0 when the program area holds the loaded data, -8 otherwise.
        /// </summary>
        public int EndProgram(bool isLock)
        {
            return programData[0].Length > 0 && VerifyAllPage(0) ? 0 : -8;
        }

        public void ExitProgram()
        {
            fileData = new byte[0];
        }
    }
}
