using System;
using System.IO;
using System.Text;

namespace ShellLink
{
    /// <summary>
    /// Reads a shortcut (.lnk) file in the Shell Link Binary File Format [MS-SHLLINK]:
    /// the path it starts, the folder it starts it in and the arguments it passes.
    /// A file that is not a shortcut, or ends too soon, throws.
    /// </summary>
    public class ShellLinkFile
    {
        private const uint headerSize = 0x4C;
        private static readonly Guid linkCLSID = new Guid("00021401-0000-0000-C000-000000000046");

        // LinkFlags bits
        private const uint HasLinkTargetIDList = 0x00000001;
        private const uint HasLinkInfo = 0x00000002;
        private const uint HasName = 0x00000004;
        private const uint HasRelativePath = 0x00000008;
        private const uint HasWorkingDir = 0x00000010;
        private const uint HasArguments = 0x00000020;
        private const uint HasIconLocation = 0x00000040;
        private const uint IsUnicode = 0x00000080;

        // LinkInfoFlags bit: VolumeID and LocalBasePath are present
        private const uint VolumeIDAndLocalBasePath = 0x00000001;

        // ExtraData block holding the target written with environment variables
        private const uint EnvironmentVariableDataBlockSignature = 0xA0000001;

        private String target;
        private String workingDirectory;
        private String arguments;

        /// <summary>
        /// Full path of the file the shortcut starts.
        /// </summary>
        public String Target
        {
            get { return target; }
        }

        /// <summary>
        /// Folder the target is started in; null when the shortcut names none.
        /// </summary>
        public String WorkingDirectory
        {
            get { return workingDirectory; }
        }

        /// <summary>
        /// Command line arguments passed to the target; "" when there are none.
        /// </summary>
        public String Arguments
        {
            get { return arguments; }
        }

        public ShellLinkFile(String file)
        {
            String relativePath = null;
            arguments = "";

            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                // ShellLinkHeader: HeaderSize, LinkCLSID, LinkFlags; the rest of its 0x4C bytes is not needed
                if (reader.ReadUInt32() != headerSize || new Guid(reader.ReadBytes(16)) != linkCLSID)
                {
                    throw new InvalidDataException("Not a shortcut: " + file);
                }
                uint flags = reader.ReadUInt32();
                reader.BaseStream.Seek(headerSize, SeekOrigin.Begin);

                // LinkTargetIDList: skipped by its IDListSize
                if ((flags & HasLinkTargetIDList) != 0)
                {
                    ushort idListSize = reader.ReadUInt16();
                    reader.BaseStream.Seek(idListSize, SeekOrigin.Current);
                }

                // LinkInfo: LocalBasePath followed by CommonPathSuffix
                if ((flags & HasLinkInfo) != 0)
                {
                    uint linkInfoSize = reader.ReadUInt32();
                    reader.BaseStream.Seek(-4, SeekOrigin.Current);
                    byte[] linkInfo = ReadExactly(reader, (int)linkInfoSize);
                    target = ReadLocalPath(linkInfo);
                }

                // StringData: counted strings, in the order of their flags
                Boolean unicode = (flags & IsUnicode) != 0;
                if ((flags & HasName) != 0)
                {
                    ReadCountedString(reader, unicode);
                }
                if ((flags & HasRelativePath) != 0)
                {
                    relativePath = ReadCountedString(reader, unicode);
                }
                if ((flags & HasWorkingDir) != 0)
                {
                    workingDirectory = ReadCountedString(reader, unicode);
                }
                if ((flags & HasArguments) != 0)
                {
                    arguments = ReadCountedString(reader, unicode);
                }
                if ((flags & HasIconLocation) != 0)
                {
                    ReadCountedString(reader, unicode);
                }

                // ExtraData: blocks until the terminal block, whose size is below 4
                while (true)
                {
                    long blockStart = reader.BaseStream.Position;
                    DATABLOCKHEADER header = new DATABLOCKHEADER();
                    header.cbSize = reader.ReadUInt32();
                    if (header.cbSize < 4)
                    {
                        break;
                    }
                    header.dwSignature = reader.ReadUInt32();

                    // EnvironmentVariableDataBlock: TargetAnsi (260 bytes) then TargetUnicode (520 bytes)
                    if (header.dwSignature == EnvironmentVariableDataBlockSignature && String.IsNullOrEmpty(target))
                    {
                        String targetAnsi = ReadAnsiString(ReadExactly(reader, 260), 0);
                        String targetUnicode = ReadUnicodeString(ReadExactly(reader, 520), 0);
                        target = Environment.ExpandEnvironmentVariables(targetUnicode.Length > 0 ? targetUnicode : targetAnsi);
                    }

                    reader.BaseStream.Seek(blockStart + header.cbSize, SeekOrigin.Begin);
                }
            }

            // Without link info the relative path, from the shortcut's own folder, names the target
            if (String.IsNullOrEmpty(target) && !String.IsNullOrEmpty(relativePath))
            {
                target = Path.Combine(Path.GetDirectoryName(file), relativePath);
            }

            if (String.IsNullOrEmpty(target))
            {
                throw new InvalidDataException("Shortcut has no target path: " + file);
            }
        }

        // Reads count bytes, throwing if the file ends first
        private static byte[] ReadExactly(BinaryReader reader, int count)
        {
            byte[] data = reader.ReadBytes(count);
            if (data.Length != count)
            {
                throw new EndOfStreamException();
            }
            return data;
        }

        // LocalBasePath (LocalBasePathUnicode where present) joined to CommonPathSuffix; null without a local path
        private static String ReadLocalPath(byte[] linkInfo)
        {
            uint linkInfoHeaderSize = BitConverter.ToUInt32(linkInfo, 4);
            uint linkInfoFlags = BitConverter.ToUInt32(linkInfo, 8);
            if ((linkInfoFlags & VolumeIDAndLocalBasePath) == 0)
            {
                return null;
            }

            String basePath = ReadAnsiString(linkInfo, (int)BitConverter.ToUInt32(linkInfo, 16));
            String suffix = ReadAnsiString(linkInfo, (int)BitConverter.ToUInt32(linkInfo, 24));

            // Header sizes from 0x24 hold the offsets of the Unicode forms
            if (linkInfoHeaderSize >= 0x24)
            {
                uint basePathUnicode = BitConverter.ToUInt32(linkInfo, 28);
                uint suffixUnicode = BitConverter.ToUInt32(linkInfo, 32);
                if (basePathUnicode != 0)
                {
                    basePath = ReadUnicodeString(linkInfo, (int)basePathUnicode);
                }
                if (suffixUnicode != 0)
                {
                    suffix = ReadUnicodeString(linkInfo, (int)suffixUnicode);
                }
            }

            return basePath + suffix;
        }

        // NULL-terminated string in the system default code page
        private static String ReadAnsiString(byte[] data, int offset)
        {
            int end = Array.IndexOf(data, (byte)0, offset);
            if (end < 0)
            {
                throw new InvalidDataException("Unterminated string");
            }
            return Encoding.Default.GetString(data, offset, end - offset);
        }

        // NULL-terminated UTF-16 string
        private static String ReadUnicodeString(byte[] data, int offset)
        {
            int end = offset;
            while (data[end] != 0 || data[end + 1] != 0)
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(data, offset, end - offset);
        }

        // StringData entry: CountCharacters, then that many characters, UTF-16 when IsUnicode
        private static String ReadCountedString(BinaryReader reader, Boolean unicode)
        {
            ushort count = reader.ReadUInt16();
            if (unicode)
            {
                return Encoding.Unicode.GetString(ReadExactly(reader, count * 2));
            }
            return Encoding.Default.GetString(ReadExactly(reader, count));
        }
    }
}
