/*
 * Checks how an IOController saves to and opens from its output XML, how copies are compared, and
 * how the hardware configuration file is read and chosen by HWID. Each test starts from a two-line
 * controller on the first shipped configuration, built by the constructor, which also makes it the
 * active controller. The tests read and write static Global state, such as the configuration
 * folder path and the unique ID counter. Test parallelization is turned off for the assembly in
 * LogicLineTests.cs, so no two tests change that state at once.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;
using ZalriLor.Models;
using ZalriLor.ViewModels;
using static ZalriLor.Tests.LogicLineTests;

namespace ZalriLor.Tests
{
    public class IOControllerTests
    {
        private readonly IOController controller;

        public IOControllerTests()
        {
            OperatorHelper.LoadAllOperators();
            Global.AllHWConfigs.ReadAllConfigurations();
            controller = new IOController() { Configuration = Global.AllHWConfigs.AllHardwareConfigurations[0] };
            // Each read of Global.UniqueID gives a new number, so the two lines get different
            // UniqueIndex values.
            controller.Logic.Add(new LogicLine() { Operator = Op("AND"), AIndex = 1, BIndex = 2, CVariableType = VariableArrayType.Temp, CIndex = 3, Comment = "first", UniqueIndex = Global.UniqueID });
            // 258 is 0x0102, which shows up as the last two bytes of this line's code in the save
            // test.
            controller.Logic.Add(new LogicLine() { Operator = Op("SETV"), AVariableType = VariableArrayType.CAN, AIndex = 4, ConstSetValue = "258", UniqueIndex = Global.UniqueID });
            Global.ActiveIOController = controller;
        }

        [Fact]
        public void SaveWritesFourBigEndianBytesPerLineAndATerminator()
        {
            controller.UpdateOutputXML();
            var ecu = controller.OutputXML;

            Assert.Equal("1001", ecu.hwid);
            // Bytes 0 to 3 are the AND line, bytes 4 to 7 the SETV line, and the last four zero
            // bytes are the terminator, each code written most significant byte first.
            Assert.Equal(new uint[] { 0x08, 0x01, 0x02, 0x83, 0x57, 0x84, 0x01, 0x02, 0, 0, 0, 0 }.Select(b => (byte?)b), ecu.location.Select(l => l.value));
            // Each byte gets its own location, numbered from 256 upward, so 12 bytes take
            // addresses 256 to 267.
            Assert.Equal(Enumerable.Range(256, 12).Select(a => (uint)a), ecu.location.Select(l => l.startAddress));
            Assert.Equal("first", ecu.location[0].comment);
            // Location 6 is byte 2 of the second line, so both the block and the byte are counted
            // from zero.
            Assert.Equal("Block 0001 Byte 0002", ecu.location[6].label);
        }

        [Fact]
        public void OpenGivesBackTheSavedLinesAndConfiguration()
        {
            controller.UpdateOutputXML();
            var opened = new IOController() { OutputXML = controller.OutputXML };

            opened.LoadFromOutputXML();

            Assert.Same(Global.AllHWConfigs.AllHardwareConfigurations[0], opened.Configuration);
            Assert.Equal(controller.Logic.Count, opened.Logic.Count);
            // LogicLine.Equals compares the lines' contents, so an opened line can equal a saved
            // one.
            Assert.All(opened.Logic.Zip(controller.Logic), pair => Assert.True(pair.First.Equals(pair.Second)));
            // Opening the file hands out fresh unique indexes, so no two opened lines share one.
            Assert.NotEqual(opened.Logic[0].UniqueIndex, opened.Logic[1].UniqueIndex);
        }

        [Fact]
        public void ACopyEqualsItsSourceUntilOneFieldChanges()
        {
            controller.UpdateOutputXML();
            var saved = new IOController(controller);
            Assert.True(controller.Equals(saved));

            controller.Logic[1].AIndex = 5;

            // The copy keeps its own LogicLine objects: changing the controller's line leaves the
            // saved line's AIndex at 4.
            Assert.False(controller.Equals(saved));
            Assert.Equal(4, saved.Logic[1].AIndex);
        }

        [Fact]
        public void ReadingTheShippedFileGivesEveryConfigurationAndVariableKind()
        {
            var all = Global.AllHWConfigs.AllHardwareConfigurations;

            // The shipped file holds two configurations with different HWIDs, and each one has
            // variables of all three kinds.
            Assert.Equal(2, all.Count);
            Assert.All(all, c => Assert.True(c.ValidConfiguration));
            Assert.Equal(2, all.Select(c => c.HWID).Distinct().Count());
            Assert.All(all, c => Assert.Equal(new[] { typeof(PhysicalVariable), typeof(CANVariable), typeof(TempVariable) }, c.Variables.Select(v => v.GetType()).Distinct()));
            Assert.Equal(PhyVarType.Output, ((PhysicalVariable)all[0].Variables[2]).Type);
        }

        [Fact]
        public void AnUnknownVariableClassFailsTheRead()
        {
            // The read is expected to fail with an InvalidOperationException that wraps an
            // XmlException.
            var error = Assert.Throws<InvalidOperationException>(() => ReadShippedFileChangedBy(xml => xml.Replace("ZalriLor.Models.TempVariable", "System.String")));
            Assert.IsType<System.Xml.XmlException>(error.InnerException);
        }

        [Fact]
        public void AConfigurationWithNoVariablesLeavesTheNextOneWhole()
        {
            // The lazy pattern with a count of 1 empties only the first configuration's Variables
            // element.
            var all = ReadShippedFileChangedBy(xml => new Regex("<Variables>.*?</Variables>", RegexOptions.Singleline).Replace(xml, "<Variables />", 1));

            Assert.Equal(2, all.Count);
            Assert.Empty(all[0].Variables);
            Assert.Equal(Global.AllHWConfigs.AllHardwareConfigurations[1].Variables.Count, all[1].Variables.Count);
        }

        private static ObservableCollection<HardwareConfiguration> ReadShippedFileChangedBy(Func<string, string> change)
        {
            // The helper writes a changed copy of the shipped file into a new random temp folder
            // and reads that copy. The finally block deletes the folder and restores the path, so
            // later tests read the shipped file again.
            string folder = Global.HWConfigXMLFolderPath;
            Global.HWConfigXMLFolderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Directory.CreateDirectory(Global.HWConfigXMLFolderPath);
                File.WriteAllText(Path.Combine(Global.HWConfigXMLFolderPath, Global.HWConfigXMLFileName),
                    change(File.ReadAllText(Path.Combine(folder, Global.HWConfigXMLFileName))));
                return MPTXMLReader.ReadHWConfigurations();
            }
            finally
            {
                Directory.Delete(Global.HWConfigXMLFolderPath, true);
                Global.HWConfigXMLFolderPath = folder;
            }
        }

        [Fact]
        public void TheHardwareIsChosenByHWID()
        {
            // HWID 0x1002 selects the large controller, and an HWID with no configuration throws.
            controller.LoadHWConfigFromXML(0x1002);
            Assert.Equal("Large IO Controller", controller.Configuration.Name);

            Assert.Throws<InvalidOperationException>(() => controller.LoadHWConfigFromXML(0x7777));

            // The main window's HWID box swallows the unknown HWID and keeps what was typed
            var window = (vmMainWindow)RuntimeHelpers.GetUninitializedObject(typeof(vmMainWindow));
            // GetUninitializedObject builds the view model without running its constructor.
            // Setting an unknown HWID must keep the typed text and leave the configuration chosen
            // above unchanged.
            window.HWIDAsString = "7777";
            Assert.Equal("7777", window.HWIDAsString);
            Assert.Equal("Large IO Controller", controller.Configuration.Name);
        }
    }
}
