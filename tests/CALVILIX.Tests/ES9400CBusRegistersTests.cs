using CALVILIX.Models;
using ES0003U.Business;
using Xunit;

namespace CALVILIX.Tests
{
    public class ES9400CBusRegistersTests
    {
        [Fact]
        public void Reset_WritesZeroToBothGeneratorResetAddresses()
        {
            var board = new PE0003Board();
            board.Write(48, 0x5A);
            board.Write(121, 0xA5);

            new ES9400CBusRegisters(board).Reset();

            board.Read(48, out int syn);
            board.Read(121, out int reff);
            Assert.Equal(0, syn);
            Assert.Equal(0, reff);
        }

        [Fact]
        public void Write_ReachesTheRegisterAddressAndReadsBack()
        {
            var board = new PE0003Board();
            var cbus = new ES9400CBusRegisters(board);

            Assert.True(cbus.Write("SPLL_IDIV", (ushort)0x0123));

            board.Read(57, out int atAddress);
            Assert.Equal(0x0123, atAddress);
            Assert.True(cbus.Read("SPLL_IDIV", out ushort read));
            Assert.Equal(0x0123, read);
        }

        [Fact]
        public void UnknownName_GivesFalse()
        {
            var cbus = new ES9400CBusRegisters(new PE0003Board());

            Assert.False(cbus.Write("NO_SUCH_REG", (byte)1));
            Assert.False(cbus.Read("NO_SUCH_REG", out byte _));
        }
    }
}
