/*
 * Replacement for the ES0003U library's CBus register map: a list of named registers, their
 * fields, and reads and writes that reach the board at each register's address by name.
 */
using System.Collections.Generic;
using System.Linq;
using ES0003U.Business.RegisterModels;

namespace ES0003U.Business
{
    public abstract class CBusRegisters
    {
        private readonly PE0003Board _board;

        /// <summary>
        /// Builds the map: the registers first, then their fields.
        /// </summary>
        protected CBusRegisters(PE0003Board board)
        {
            _board = board;
            Registers = new List<Register>();
            InitRegisters();
            InitRegisterFields();
        }

        public List<Register> Registers { get; }

        protected abstract void InitRegisters();

        protected abstract void InitRegisterFields();

        /// <summary>
        /// Names width bits of a register from its lowest bit up. The mask is kept unshifted.
        /// </summary>
        protected void AddRegisterField(string registerName, string fieldName, int position, int width)
        {
            Find(registerName).Fields[fieldName] = new RegisterField(position, (1 << width) - 1);
        }

        public bool Write(string name, byte value)
        {
            return Write(name, (int)value);
        }

        public bool Write(string name, ushort value)
        {
            return Write(name, (int)value);
        }

        public bool Read(string name, out byte value)
        {
            bool ok = Read(name, out int read);
            value = (byte)read;
            return ok;
        }

        public bool Read(string name, out ushort value)
        {
            bool ok = Read(name, out int read);
            value = (ushort)read;
            return ok;
        }

        private bool Write(string name, int value)
        {
            var register = Find(name);
            return register != null && _board.Write(register.Address, value);
        }

        private bool Read(string name, out int value)
        {
            value = 0;
            var register = Find(name);
            return register != null && _board.Read(register.Address, out value);
        }

        private Register Find(string name)
        {
            return Registers.FirstOrDefault(o => o.Name == name);
        }
    }
}
