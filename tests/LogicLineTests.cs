/*
 * Checks how a LogicLine turns its operator and A, B and C fields into a 32-bit code and back. It
 * also covers the rules that tie some fields to the operator: SETV's constant, operators with no B
 * operand, and the shift count. Each test starts with operators loaded and a controller on the
 * first shipped configuration set as active, because the display texts look up variable
 * descriptions there.
 */
using System.Linq;
using Xunit;
using ZalriLor.Models;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalriLor.Tests
{
    public class LogicLineTests
    {
        public LogicLineTests()
        {
            OperatorHelper.LoadAllOperators();
            Global.AllHWConfigs.ReadAllConfigurations();
            Global.ActiveIOController = new IOController() { Configuration = Global.AllHWConfigs.AllHardwareConfigurations[0] };
        }

        /// <summary>
        /// First throws if no loaded operator has the given key.
        /// </summary>
        internal static Operator Op(string key)
        {
            return Global.Operators.First(o => o.DescriptiveKey == key);
        }

        [Fact]
        public void EditingTheFieldsEncodesTheLineInItsLayout()
        {
            // NEQ is 0b01011: bits 4-2 go to 25-23, bit 1 to 15 and bit 0 to 7
            var line = new LogicLine() { Operator = Op("NEQ"), AVariableType = VariableArrayType.CAN, AIndex = 5, BVariableType = VariableArrayType.Temp, BIndex = 3, CVariableType = VariableArrayType.Temp, CIndex = 9 };

            Assert.Equal(0x69058389u, line.HexCode);
            Assert.Equal("69058389", line.HexCodeAsString);
        }

        [Fact]
        public void SetvPutsTheConstantInTheLowBitsAndBAndCFollowA()
        {
            var line = new LogicLine() { Operator = Op("SETV"), AIndex = 7, AVariableType = VariableArrayType.Temp, ConstSetValue = "4660" };

            // The constant 4660 is 0x1234 and fills the low 16 bits. A SETV line copies A's type
            // and index into B and C.
            Assert.Equal(0xAB871234u, line.HexCode);
            Assert.Equal(VariableArrayType.Temp, line.BVariableType);
            Assert.Equal(VariableArrayType.Temp, line.CVariableType);
            Assert.Equal(7, line.BIndex);
            Assert.Equal(7, line.CIndex);
        }

        [Fact]
        public void AnOperatorWithoutBForcesBToPhysicalZero()
        {
            var line = new LogicLine() { Operator = Op("AND"), BVariableType = VariableArrayType.Temp, BIndex = 5 };

            line.Operator = Op("NOT");

            Assert.Equal(VariableArrayType.Physical, line.BVariableType);
            Assert.Equal(0, line.BIndex);
            // Switching to an operator with no B operand resets B to Physical 0, so no bit under
            // this mask may stay set.
            Assert.Equal(0u, line.HexCode & 0x30007F00u);
        }

        [Theory]
        [InlineData("R_SHIFT", "3", "3", 13)]
        [InlineData("L_SHIFT", "40", "15", 31)]
        [InlineData("R_ROTATE", "5", "5", 43)]
        [InlineData("L_ROTATE", "15", "15", 63)]
        public void TheShiftCountClampsAndSetsBInTheOperatorsBand(string key, string entry, string shift, int bindex)
        {
            var line = new LogicLine() { Operator = Op(key), NumBitsToShift = entry };

            // An entry above 15 is clamped to 15. The resulting BIndex must map back to the same
            // operator through GetOperator.
            Assert.Equal(shift, line.NumBitsToShift);
            Assert.Equal(bindex, line.BIndex);
            Assert.Same(Op(key), OperatorHelper.GetOperator(line.Operator.Type, line.BIndex));

            // Text that is not a number is ignored: the shift count and BIndex keep their earlier
            // values.
            line.NumBitsToShift = "2x";
            Assert.Equal(shift, line.NumBitsToShift);
            Assert.Equal(bindex, line.BIndex);
        }

        [Fact]
        public void DisplayTextShowsTheActiveConfigurationsDescription()
        {
            var line = new LogicLine() { Operator = Op("AND"), AIndex = 1, BVariableType = VariableArrayType.CAN, BIndex = 0, CIndex = 3 };

            Assert.Equal("Switch 2", line.ADisplayText);
            Assert.Equal("CAN Speed", line.BDisplayText);
            // Index 3 of the Temp array gives an empty text, like an index with no variable.
            Assert.Equal("", line.CDisplayText);    // NOT SUPPORTED
            line.AIndex = 40;
            Assert.Equal("", line.ADisplayText);    // no such variable
        }

        [Theory]
        [InlineData("R_SHIFT", "3")]
        [InlineData("L_ROTATE", "5")]
        [InlineData("SETV", "0")]
        public void LoadFromHexCodeGivesBackTheSameLine(string key, string shift)
        {
            var saved = new LogicLine() { Operator = Op(key), AVariableType = VariableArrayType.CAN, AIndex = 12, CVariableType = VariableArrayType.Temp, CIndex = 33, NumBitsToShift = shift, ConstSetValue = "65535" };

            var loaded = new LogicLine();
            // Rebuilding from HexCode alone gives back the operator, the shift count and an equal
            // line, including SETV with its 65535 constant.
            loaded.LoadFromHexCode(saved.HexCode);

            Assert.Same(saved.Operator, loaded.Operator);
            Assert.Equal(shift, loaded.NumBitsToShift);
            Assert.True(loaded.Equals(saved));
        }
    }
}
