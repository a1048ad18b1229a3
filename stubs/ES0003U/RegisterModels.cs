/*
 * Replacement for the ES0003U library's register models: a register with its fields, and the
 * read-back callbacks that the program keys by register and field name.
 */
using System;
using System.Collections.Generic;

namespace ES0003U.Business.RegisterModels
{
    public class Register
    {
        /// <summary>
        /// type is "w" for a writable register and "r" for a read-back one; Value starts at the
        /// reset value.
        /// </summary>
        public Register(string name, int address, int size, string type, int resetValue)
        {
            Name = name;
            Address = address;
            Size = size;
            Type = type;
            ResetValue = resetValue;
            Value = resetValue;
            Fields = new Dictionary<string, RegisterField>();
        }

        public string Name { get; }

        public int Address { get; }

        /// <summary>
        /// Width in bits.
        /// </summary>
        public int Size { get; }

        public string Type { get; }

        public int ResetValue { get; }

        public int Value { get; set; }

        public Dictionary<string, RegisterField> Fields { get; }
    }

    public class RegisterField
    {
        public RegisterField(int position, int mask)
        {
            Position = position;
            Mask = mask;
        }

        /// <summary>
        /// Lowest bit of the field.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Unshifted mask: 2^width - 1.
        /// </summary>
        public int Mask { get; }
    }

    public class ReadBackControls
    {
        public List<ReadBackRegister> ReadControls { get; } = new List<ReadBackRegister>();
    }

    public class ReadBackRegister
    {
        public string RegName { get; set; }

        public string FieldName { get; set; }

        /// <summary>
        /// True, the default, when the action takes the whole register value rather than a field.
        /// </summary>
        public bool IsRegister { get; set; } = true;

        public Action<int> ReadBackAction { get; set; }
    }
}
