using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace QuavaNex.VisualStudio.Common.Infrastructure
{
    /// <summary>
    /// Reads the import directory of a portable executable (PE32 or PE32+) image.
    /// </summary>
    public class PortableExecutableReader
    {
        private const Int32 ImportDescriptorSize = 20;

        private readonly BinaryReader _reader;

        /// <summary>
        /// Gets the names of the imported DLLs in table order. They are read lazily, so the
        /// reader must stay open while the caller iterates.
        /// </summary>
        public IEnumerable<String> ImportNames
        {
            get
            {
                return this.ReadImportNames();
            }
        }

        public PortableExecutableReader(BinaryReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            this._reader = reader;
        }

        private IEnumerable<String> ReadImportNames()
        {
            var stream = this._reader.BaseStream;
            stream.Seek(0x3C, SeekOrigin.Begin);
            var pe_header = this._reader.ReadInt32();
            stream.Seek(pe_header, SeekOrigin.Begin);
            if (this._reader.ReadUInt32() != 0x00004550)
                throw new BadImageFormatException("The file is not a portable executable image.");

            // COFF header: machine, number of sections, time stamp, symbol table, symbol count,
            // size of optional header, characteristics.
            this._reader.ReadUInt16();
            var section_count = this._reader.ReadUInt16();
            stream.Seek(12, SeekOrigin.Current);
            var optional_header_size = this._reader.ReadUInt16();
            this._reader.ReadUInt16();

            var optional_header = stream.Position;
            var magic = this._reader.ReadUInt16();
            // The data directories start at 96 bytes into a PE32 (0x10B) optional header and 112
            // into a PE32+ (0x20B) one; the import directory is the second.
            stream.Seek(optional_header + (magic == 0x10B ? 96 : 112) + 8, SeekOrigin.Begin);
            var import_rva = this._reader.ReadUInt32();
            if (import_rva == 0)
                yield break;

            var sections = new List<UInt32[]>();
            stream.Seek(optional_header + optional_header_size, SeekOrigin.Begin);
            for (var i = 0; i < section_count; i++)
            {
                // Name (8 bytes), virtual size, virtual address, size of raw data, pointer to raw
                // data, then 16 bytes that are not needed here.
                stream.Seek(8, SeekOrigin.Current);
                sections.Add(new[] { this._reader.ReadUInt32(), this._reader.ReadUInt32(), this._reader.ReadUInt32(), this._reader.ReadUInt32() });
                stream.Seek(16, SeekOrigin.Current);
            }

            var descriptor = ToFileOffset(sections, import_rva);
            while (true)
            {
                stream.Seek(descriptor, SeekOrigin.Begin);
                var fields = new UInt32[5];
                for (var i = 0; i < fields.Length; i++)
                {
                    fields[i] = this._reader.ReadUInt32();
                }

                if (Array.TrueForAll(fields, field => field == 0))
                    yield break;

                // The fourth field is the RVA of the DLL's null-terminated ASCII name.
                stream.Seek(ToFileOffset(sections, fields[3]), SeekOrigin.Begin);
                var name = new StringBuilder();
                for (var b = this._reader.ReadByte(); b != 0; b = this._reader.ReadByte())
                {
                    name.Append((Char)b);
                }

                yield return name.ToString();
                descriptor += ImportDescriptorSize;
            }
        }

        private static Int64 ToFileOffset(IEnumerable<UInt32[]> sections, UInt32 rva)
        {
            foreach (var section in sections)
            {
                var virtual_address = section[1];
                var size = Math.Max(section[0], section[2]);
                if (rva >= virtual_address && rva < virtual_address + size)
                    return (Int64)rva - virtual_address + section[3];
            }

            throw new BadImageFormatException(String.Format("No section holds the address 0x{0:X}.", rva));
        }
    }
}
