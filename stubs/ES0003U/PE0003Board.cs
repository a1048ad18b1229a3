/*
 * Stand-in for the PE0003 evaluation board, a device that can't be had here. It keeps the chip's
 * CBus registers in memory by address: what is written at an address reads back from it, and an
 * address never written reads 0.
 */
using System.Collections.Generic;

namespace ES0003U.Business
{
    public class PE0003Board
    {
        private readonly Dictionary<int, int> _registers = new Dictionary<int, int>();

        public PE0003Board()
        {
        }

        /// <summary>
        /// Stores value at the CBus address.
        /// </summary>
        public bool Write(int address, int value)
        {
            _registers[address] = value;
            return true;
        }

        /// <summary>
        /// Gives the value last written at the CBus address, or 0.
        /// </summary>
        public bool Read(int address, out int value)
        {
            _registers.TryGetValue(address, out value);
            return true;
        }
    }
}
