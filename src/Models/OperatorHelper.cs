/*
 * Builds the global table of Operators and maps an OperatorType plus a BIndex to the matching
 * table entry. Five entries share OperatorType.BUF (BUF, R_SHIFT, L_SHIFT, R_ROTATE, L_ROTATE),
 * and for them a shift distance is packed into BIndex. GetOperator picks the variant from BIndex,
 * while the two update methods convert between BIndex and ShiftValue. Every lookup reads
 * Global.Operators by DescriptiveKey or Type, so all of them depend on the table that
 * LoadAllOperators fills.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace ZalriLor.Models
{
    public static class OperatorHelper
    {
        /// <summary>
        /// Loads all Operators
        /// </summary>
        public static void LoadAllOperators()
        {
            // Replaces Global.Operators with a new collection of 31 entries, UniqueID 0 through
            // 30. The five BUF-type entries differ only in DescriptiveKey and flags, so a lookup
            // by Type alone finds BUF because it is listed first. UsingBValue is true only for the
            // four shift and rotate entries, and UsingBVarAndIndex is false only for the five
            // BUF-type entries. UsingB is false for BUF, NOT, IF_INC_, IF_DEC_ and SETV, and
            // SettingConst is true only for SETV.
            Global.Operators = new ObservableCollection<Operator>()
            {
                new Operator { DescriptiveKey = "BUF", Type = OperatorType.BUF, VerboseDescription = "BUF (A) -> (C)", UsingB = false, SettingConst = false, UsingBVarAndIndex = false, UsingBValue = false,UniqueID=0},
                new Operator { DescriptiveKey = "R_SHIFT", Type = OperatorType.BUF,  VerboseDescription = "(A) >> (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = false, UsingBValue = true,UniqueID=1},
                new Operator { DescriptiveKey = "L_SHIFT", Type = OperatorType.BUF,  VerboseDescription = "(A) << (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = false, UsingBValue = true,UniqueID=2},
                new Operator { DescriptiveKey = "R_ROTATE", Type = OperatorType.BUF,  VerboseDescription = "ROT RGHT (A) BY (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = false, UsingBValue = true,UniqueID=3},
                new Operator { DescriptiveKey = "L_ROTATE", Type = OperatorType.BUF, VerboseDescription = "ROT LEFT (A) BY (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = false, UsingBValue = true,UniqueID=4},
                new Operator { DescriptiveKey = "AND", Type = OperatorType.AND, VerboseDescription = "(A) AND (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=5},
                new Operator { DescriptiveKey = "OR", Type = OperatorType.OR,  VerboseDescription = "(A) OR (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=6},
                new Operator { DescriptiveKey = "XOR", Type = OperatorType.XOR,  VerboseDescription = "(A) XOR (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=7},
                new Operator { DescriptiveKey = "NOT", Type = OperatorType.NOT,  VerboseDescription = "NOT (A) -> (C)", UsingB = false, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=8},
                new Operator { DescriptiveKey = "NAND", Type = OperatorType.NAND,  VerboseDescription = "(A) NAND (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=9},
                new Operator { DescriptiveKey = "NOR", Type = OperatorType.NOR,  VerboseDescription = "(A) NOR (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=10},
                new Operator { DescriptiveKey = "XNOR", Type = OperatorType.XNOR,  VerboseDescription = "(A) XNOR (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=11},
                new Operator { DescriptiveKey = "EQ", Type = OperatorType.EQ,  VerboseDescription = "IF(A) = (B), then (C) = TRUE(1)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=12},
                new Operator { DescriptiveKey = "LT", Type = OperatorType.LT,  VerboseDescription = "IF(A) < (B), then (C) = TRUE(1)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=13},
                new Operator { DescriptiveKey = "GT", Type = OperatorType.GT, VerboseDescription = "IF(A) > (B), then (C) = TRUE(1)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=14},
                new Operator { DescriptiveKey = "NEQ", Type = OperatorType.NEQ,  VerboseDescription = "IF(A) != (B), then (C) = TRUE(1)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=15},
                new Operator { DescriptiveKey = "LTEQ", Type = OperatorType.LTEQ,  VerboseDescription = "IF(A) <= (B), then (C) = TRUE(1)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=16},
                new Operator { DescriptiveKey = "GTEQ", Type = OperatorType.GTEQ,  VerboseDescription = "IF(A) >= (B), then (C) = TRUE(1)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=17},
                new Operator { DescriptiveKey = "U_ADD", Type = OperatorType.U_ADD,  VerboseDescription = "u(A) + u(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=18},
                new Operator { DescriptiveKey = "U_SUB", Type = OperatorType.U_SUB,  VerboseDescription = "u(A) - u(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=19},
                new Operator { DescriptiveKey = "U_MUL", Type = OperatorType.U_MUL,  VerboseDescription = "u(A) * u(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=20},
                new Operator { DescriptiveKey = "U_DIV", Type = OperatorType.U_DIV,  VerboseDescription = "u(A) / u(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=21},
                new Operator { DescriptiveKey = "S_ADD", Type = OperatorType.S_ADD,  VerboseDescription = "s(A) + s(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=22},
                new Operator { DescriptiveKey = "S_SUB", Type = OperatorType.S_SUB,  VerboseDescription = "s(A) - s(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=23},
                new Operator { DescriptiveKey = "S_MUL", Type = OperatorType.S_MUL,  VerboseDescription = "s(A) * s(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=24},
                new Operator { DescriptiveKey = "S_DIV", Type = OperatorType.S_DIV,  VerboseDescription = "s(A) / s(B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=25},
                new Operator { DescriptiveKey = "IF_SET_", Type = OperatorType.IF_SET_,  VerboseDescription = "IF(A)=TRUE, then (B) -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=26},
                new Operator { DescriptiveKey = "IF_INC_", Type = OperatorType.IF_INC_, VerboseDescription = "IF(A)=TRUE, then (C) + 1", UsingB = false, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=27},
                new Operator { DescriptiveKey = "IF_DEC_", Type = OperatorType.IF_DEC_,  VerboseDescription = "IF(A)=TRUE, then (C) - 1", UsingB = false, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=28},
                new Operator { DescriptiveKey = "IF_OR_", Type = OperatorType.IF_OR_,  VerboseDescription = "IF(A)=TRUE, then [(B) OR (C)] -> (C)", UsingB = true, SettingConst = false, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=29},
                new Operator { DescriptiveKey = "SETV", Type = OperatorType.SETV,  VerboseDescription = "SET VARIABLE", UsingB = false, SettingConst = true, UsingBVarAndIndex = true, UsingBValue = false,UniqueID=30}
            };
        }

        /// <summary>
        /// Returns the operator object for the Operator type and Bindex combination.
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="BIndex"></param>
        /// <returns></returns>
        public static Operator GetOperator(OperatorType Type, int BIndex)
        {
            // For BUF, the range that BIndex falls in picks the variant: 1 to 16 gives R_SHIFT, 17
            // to 32 gives L_SHIFT, 33 to 48 gives R_ROTATE, 49 to 64 gives L_ROTATE, and anything
            // else gives plain BUF.
            if (Type == OperatorType.BUF)
            {
                if (BIndex > 0 && BIndex <= 16) //R_Shift
                {
                    // For example, BIndex 13 falls in the first range and gives R_SHIFT, which
                    // UpdateShiftValueFromBIndex turns back into a shift of 16 − 13 = 3.
                    return Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "R_SHIFT");
                }
                else if (BIndex > 16 && BIndex <= 32) //L_Shift
                {
                    // L_SHIFT is stored as 16 plus the distance, so a left shift of 5 is BIndex
                    // 21.
                    return Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "L_SHIFT");
                }
                else if (BIndex > 32 && BIndex <= 48) //R_Rotate
                {
                    // R_ROTATE is stored as 48 minus the distance, so a rotation of 10 is BIndex
                    // 38.
                    return Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "R_ROTATE");
                }
                else if (BIndex > 48 && BIndex <= 64) //L_Rotate
                {
                    // L_ROTATE is stored as 48 plus the distance, so a rotation of 2 is BIndex 50.
                    return Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "L_ROTATE");
                }
                else //BUF
                {
                    // BIndex 0, any negative value and anything above 64 all land here and read as
                    // a plain buffer.
                    return Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "BUF");
                }
            }
            else
            {
                // For any type other than BUF, BIndex is ignored and the first entry with that
                // Type is returned, or null if the table has none.
                return Global.Operators.FirstOrDefault(p => p.Type == Type);
            }
        }

        /// <summary>
        /// Updates the BIndex value of a shifting buffer operator based on the ShiftValue
        /// </summary>
        /// <param name="Op"></param>
        /// <param name="ShiftValue"></param>
        /// <param name="BIndex"></param>
        public static void UpdateBIndexFromShiftValue(Operator Op, int ShiftValue, ref int BIndex)
        {
            // Encodes ShiftValue around a centre of 16 for shifts and 48 for rotates, with right
            // going below the centre and left above it: R_SHIFT by 4 gives 12, and L_ROTATE by 4
            // gives 52. ShiftValue is not range-checked, so only distances 0 to 15 for right
            // variants and 1 to 16 for left variants map back through GetOperator to the same
            // operator. An Op that matches none of the five entries leaves BIndex unchanged.
            if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "R_SHIFT"))
            {
                BIndex = 16 - ShiftValue;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "L_SHIFT"))
            {
                BIndex = 16 + ShiftValue;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "R_ROTATE"))
            {
                BIndex = 48 - ShiftValue;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "L_ROTATE"))
            {
                BIndex = 48 + ShiftValue;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "BUF"))
            {
                // Plain BUF is always stored as 0, which GetOperator maps back to BUF.
                BIndex = 0;
            }
        }

        /// <summary>
        /// Updaes the ShiftValue from the BIndex.
        /// </summary>
        /// <param name="Op"></param>
        /// <param name="BIndex"></param>
        public static void UpdateShiftValueFromBIndex(Operator Op, ref int ShiftValue, int BIndex)
        {
            // Reverses UpdateBIndexFromShiftValue: R_ROTATE with BIndex 38 gives 48 − 38 = 10, and
            // L_SHIFT with BIndex 21 gives 21 − 16 = 5. BIndex is not checked against the
            // operator's range, so R_SHIFT with BIndex 20 yields −4. An Op that matches none of
            // the five entries leaves ShiftValue unchanged.
            if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "R_SHIFT"))
            {
                ShiftValue = 16 - BIndex;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "L_SHIFT"))
            {
                ShiftValue = BIndex - 16;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "R_ROTATE"))
            {
                ShiftValue = 48 - BIndex;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "L_ROTATE"))
            {
                ShiftValue = BIndex - 48;
            }
            else if (Op == Global.Operators.FirstOrDefault(p => p.DescriptiveKey == "BUF"))
            {
                // BUF has no shift distance, so ShiftValue is set to 0 whatever BIndex holds.
                ShiftValue = 0;
            }
        }
    }
}
