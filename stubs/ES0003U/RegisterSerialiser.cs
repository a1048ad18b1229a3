/*
 * Replacement for the ES0003U library's register serialiser. One text line a register:
 * name, address, size in bits, type and value in hex, separated by commas.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ES0003U.Business.RegisterModels;

namespace ES0003U.Business.Tools
{
    public static class RegisterSerialiser
    {
        public static List<string> Serialize(List<Register> registers)
        {
            return registers.Select(o => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},0x{4:X}", o.Name, o.Address, o.Size, o.Type, o.Value)).ToList();
        }

        /// <summary>
        /// Blank lines are skipped; each register's reset value is the value it was saved with.
        /// </summary>
        public static List<Register> DeserializeRegister(List<string> lines)
        {
            var registers = new List<Register>();
            foreach (var line in lines.Where(o => !string.IsNullOrWhiteSpace(o)))
            {
                var parts = line.Split(',');
                int value = int.Parse(parts[4].Trim().Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                registers.Add(new Register(parts[0].Trim(), int.Parse(parts[1], CultureInfo.InvariantCulture), int.Parse(parts[2], CultureInfo.InvariantCulture), parts[3].Trim(), value));
            }
            return registers;
        }
    }
}
