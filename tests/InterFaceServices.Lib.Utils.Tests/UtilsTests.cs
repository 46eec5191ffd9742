/*
 * xUnit tests for the utility library. They cover binary and XML serialization round trips,
 * reading the host program's config, lenient value conversions and their fallbacks, DES and its
 * pass-through on failure, DataTable and entity mapping, table helpers, log4net output and
 * TypeManager conversions. Two tests depend on the test project's config file.
 * ConfigReadsCallingProgramsConfig expects specific settings and an "interfaces" section.
 * LoggerWritesToConfiguredLogger expects a MemoryAppender named Memory. People builds a fresh
 * table on each call, so a test can change its copy without affecting others.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using InterFaceServices.iService.Utils;
using log4net;
using log4net.Appender;
using Xunit;

namespace InterFaceServices.Lib.Utils.Tests
{
    [Serializable]
    public class Person
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// People has no Score column, so the mapping tests use Score to see what happens to a
        /// property without a matching column.
        /// </summary>
        public decimal Score { get; set; }
    }

    public class UtilsTests
    {
        /// <summary>
        /// The table has an int Id column and a string Name column, with rows (1, "a") and (2,
        /// "b").
        /// </summary>
        private static DataTable People()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, "a");
            table.Rows.Add(2, "b");
            return table;
        }

        [Fact]
        public void BinarySerializeToTextAndBack()
        {
            string text = BinarySerializer.Serialize(new Person { Id = 1, Name = "张三" });
            // Decoding as Base64 checks that Serialize returns Base64 text of non-empty bytes.
            Assert.NotEmpty(Convert.FromBase64String(text));
            Assert.Equal("张三", BinarySerializer.Deserialize<Person>(text).Name);
        }

        [Fact]
        public void BinarySerializeToFileInNewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string file = Path.Combine(path, "person.bin");
            // The folder does not exist yet, so SerializeToFile must create it. The 500-character
            // name makes the first file longer than the second, so the byte comparison fails if
            // the second write appends or leaves a tail.
            BinarySerializer.SerializeToFile(new Person { Id = 1, Name = new string('x', 500) }, path, "person.bin");
            BinarySerializer.SerializeToFile(new Person { Id = 2 }, path, "person.bin");
            // Writing to a file must produce the same bytes as the in-memory form once decoded.
            Assert.Equal(Convert.FromBase64String(BinarySerializer.Serialize(new Person { Id = 2 })), File.ReadAllBytes(file));
            // Holding a read handle open checks that DeserializeFromFile opens the file in a way
            // that shares it with an existing reader.
            using (File.OpenRead(file))
            {
                Assert.Equal(2, BinarySerializer.DeserializeFromFile<Person>(file).Id);
            }
            Directory.Delete(path, true);
        }

        [Fact]
        public void ConfigReadsCallingProgramsConfig()
        {
            // These values must come from the test host's config file.
            Assert.Equal("iService", ConfigManager.GetAppSetting("ServiceName"));
            Assert.Equal("Data Source=.;Initial Catalog=iService", ConfigManager.GetConnectionSetting("Main"));
            // The cast only succeeds if the "interfaces" section is read as name/value pairs.
            Assert.Equal("30", ((NameValueCollection)ConfigManager.GetConfigurationSection("interfaces"))["Timeout"]);
        }

        [Fact]
        public void ValueConversionsAndTheirFallbacks()
        {
            DateTime date = new DateTime(2020, 1, 2, 3, 4, 5);
            Assert.Equal(12, "12".ToIntFormat());
            Assert.Equal(1.5m, 1.5m.ToDecimalFormat());
            Assert.Equal(2.5f, 2.5f.ToFloatFormat());
            Assert.Equal(date, date.ToDateTimeFormat());
            Assert.True("True".ToBooleanFormat());
            Assert.Equal("a b", "  a b ".NullTrim());

            // None of these inputs throws. Each gives a default instead: 0, 0m, 0f,
            // DateTime.MinValue, false, or an empty string.
            Assert.Equal(0, ((object)null).ToIntFormat());
            Assert.Equal(0, "x".ToIntFormat());
            Assert.Equal(0m, "x".ToDecimalFormat());
            Assert.Equal(0f, ((object)null).ToFloatFormat());
            Assert.Equal(DateTime.MinValue, "x".ToDateTimeFormat());
            Assert.False("yes".ToBooleanFormat());
            Assert.Equal("", ((string)null).NullTrim());
        }

        [Fact]
        public void AgeCountsWholeYears()
        {
            // Only completed years count. Ten years and one day ago gives 10, but ten years less
            // one day ago gives 9, because that birthday has not come yet.
            Assert.Equal("10", DateTime.Now.AddYears(-10).AddDays(-1).ToAgeString());
            Assert.Equal("9", DateTime.Now.AddYears(-10).AddDays(1).ToAgeString());
            // A future birth date returns a fixed message string instead of a number.
            Assert.Equal("出生日期不能大于当前日期", DateTime.Now.AddYears(1).ToAgeString());
        }

        [Fact]
        public void DesEncryptAndDecrypt()
        {
            // Decrypting with "12345678" only works if key characters after the eighth are
            // ignored.
            string cipher = CryptographyProvider.DESEncrypt("Data Source=.", "12345678-extra");
            Assert.NotEqual("Data Source=.", cipher);
            Assert.Equal("Data Source=.", CryptographyProvider.DESDecrypt(cipher, "12345678"));
        }

        [Fact]
        public void DesGivesInputBackWhereItCannot()
        {
            string cipher = CryptographyProvider.DESEncrypt("Data Source=.", "12345678");
            // A 7-character key, a wrong key, non-Base64 text and empty input all return the input
            // unchanged instead of throwing.
            Assert.Equal("text", CryptographyProvider.DESEncrypt("text", "1234567"));
            Assert.Equal(cipher, CryptographyProvider.DESDecrypt(cipher, "1234567"));
            Assert.Equal(cipher, CryptographyProvider.DESDecrypt(cipher, "87654321"));
            Assert.Equal("not base64!", CryptographyProvider.DESDecrypt("not base64!", "12345678"));
            Assert.Equal("", CryptographyProvider.DESDecrypt("", "12345678"));
        }

        [Fact]
        public void FillEntitySetsMatchingProperties()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(string));
            table.Columns.Add("Name", typeof(string));
            // Id arrives as the string "7" and Name has padding. FillEntity must convert Id to int
            // and trim Name.
            table.Rows.Add("7", "  李四 ");
            Person person = new Person { Score = 3m };
            person.FillEntity(table.Rows[0]);
            Assert.Equal(7, person.Id);
            Assert.Equal("李四", person.Name);
            // Score has no column, so its earlier value of 3 must survive.
            Assert.Equal(3m, person.Score);
        }

        [Fact]
        public void ToEntitiesGivesOneEntityARow()
        {
            List<Person> people = People().ToEntities<Person>();
            Assert.Equal(new[] { 1, 2 }, people.Select(p => p.Id));
            Assert.Equal("b", people[1].Name);
        }

        [Fact]
        public void ToDataTableGivesAColumnAPropertyAndARowAnEntity()
        {
            DataTable table = new List<Person> { new Person { Id = 1, Name = "a" }, new Person { Id = 2, Score = 4m } }.ToDataTable();
            // The columns follow the property declaration order. A property left unset (Score on
            // the first entity, Name on the second) still gets its column.
            Assert.Equal(new[] { "Id", "Name", "Score" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("a", table.Rows[0]["Name"]);
            Assert.Equal(4m, table.Rows[1]["Score"]);

            // An int? property gives a column of type int, and a null value is stored as
            // DBNull.Value.
            DataTable nullable = new[] { new { Age = (int?)null }, new { Age = (int?)5 } }.ToList().ToDataTable();
            Assert.Equal(typeof(int), nullable.Columns["Age"].DataType);
            Assert.Equal(new object[] { DBNull.Value, 5 }, nullable.Rows.Cast<DataRow>().Select(r => r["Age"]));
        }

        [Fact]
        public void ToDataTableRefusesEmptyAndMixedLists()
        {
            // Assert.Throws needs exactly System.Exception. Both an empty list and a list whose
            // elements have different runtime types must throw it with the fixed messages.
            Assert.Equal("需转换的集合为空", Assert.Throws<Exception>(() => new List<Person>().ToDataTable()).Message);
            Assert.Equal("要转换的集合元素类型不一致", Assert.Throws<Exception>(() => new List<object> { new Person(), "x" }.ToDataTable()).Message);
        }

        [Fact]
        public void TableHelpers()
        {
            DataTable table = People();
            Assert.Contains("<DataTable>", table.ToXml());

            // DeepClone copies both schema and data. Editing the clone leaves the original "a" in
            // place, and Id stays int.
            DataTable clone = table.DeepClone();
            clone.Rows[0]["Name"] = "z";
            Assert.Equal(2, clone.Rows.Count);
            Assert.Equal(typeof(int), clone.Columns["Id"].DataType);
            Assert.Equal("a", table.Rows[0]["Name"]);

            // Wrap turns the DataRow array from Select into a table with the source columns. "Id >
            // 1" keeps only the row (2, "b").
            DataTable wrapped = table.Select("Id > 1").Wrap();
            Assert.Equal(2, wrapped.Columns.Count);
            Assert.Equal("b", wrapped.Rows.Cast<DataRow>().Single()["Name"]);
            // When no rows match, Wrap still returns a table, with zero rows.
            Assert.Equal(0, table.Select("Id > 2").Wrap().Rows.Count);

            object value = null;
            // GetValue returns whether the column exists and passes the cell out through the ref
            // argument.
            Assert.True(table.Rows[1].GetValue("Name", ref value));
            Assert.Equal("b", value);
            Assert.False(table.Rows[1].GetValue("Missing", ref value));

            XElement root = XElement.Parse("<r><i k='a' n='1'/><i k='b' n='2'/><i k='b' n='3'/></r>");
            // Two elements have k='b'. The expected n of "2" means Node returns the first one in
            // document order.
            Assert.Equal("2", root.Descendants("i").Node("k", "b").Attribute("n").Value);
        }

        [Fact]
        public void LoggerWritesToConfiguredLogger()
        {
            // With two arguments, Info joins them with CR LF into one message, "seq\r\ninfo".
            LoggerManager.Info("seq", "info");
            LoggerManager.Warn("warn");
            LoggerManager.Debug("debug");
            LoggerManager.Error("error");
            MemoryAppender memory = (MemoryAppender)LogManager.GetRepository().GetAppenders().Single(a => a.Name == "Memory");
            // Filtering on the iServicesLogging logger means all four levels must be written
            // through that one logger.
            log4net.Core.LoggingEvent[] events = memory.GetEvents().Where(e => e.LoggerName == "iServicesLogging").ToArray();
            Assert.Contains(events, e => e.Level == log4net.Core.Level.Info && e.RenderedMessage == "seq\r\ninfo");
            Assert.Contains(events, e => e.Level == log4net.Core.Level.Warn && e.RenderedMessage == "warn");
            Assert.Contains(events, e => e.Level == log4net.Core.Level.Debug && e.RenderedMessage == "debug");
            Assert.Contains(events, e => e.Level == log4net.Core.Level.Error && e.RenderedMessage == "error");
        }

        [Fact]
        public void ChangeTypeConverts()
        {
            byte[] png;
            // A real 2x1 PNG is built in memory so the conversion from bytes to Image can be
            // checked by the image's width.
            using (Bitmap bitmap = new Bitmap(2, 1))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            // Both null and DBNull give null, even for the non-nullable int target.
            Assert.Null(TypeManager.ChangeType(null, typeof(int)));
            Assert.Null(TypeManager.ChangeType(DBNull.Value, typeof(int)));
            // For a Nullable target, the string "5" is converted to the underlying int.
            Assert.Equal(5, TypeManager.ChangeType("5", typeof(int?)));
            Guid guid = Guid.NewGuid();
            Assert.Equal(guid, TypeManager.ChangeType(guid, typeof(Guid)));
            Assert.Equal(true, TypeManager.ChangeType(1, typeof(bool)));
            // Enum names are matched without regard to case: "monday" gives Monday.
            Assert.Equal(DayOfWeek.Monday, TypeManager.ChangeType("monday", typeof(DayOfWeek)));
            Assert.Equal(2, ((Image)TypeManager.ChangeType(png, typeof(Image))).Width);
            // Bytes that are not an image give null instead of an exception.
            Assert.Null(TypeManager.ChangeType(new byte[] { 1, 2, 3 }, typeof(Image)));
            // GetProperties returns the properties in declaration order.
            Assert.Equal(new[] { "Id", "Name", "Score" }, TypeManager.GetProperties(typeof(Person)).Select(p => p.Name));
        }

        [Fact]
        public void XmlOfObjectsAndRows()
        {
            string xml = new Person { Id = 3, Name = "王五" }.Serialize();
            // The Serialize extension leaves out any xmlns declarations.
            Assert.DoesNotContain("xmlns", xml);
            Assert.Equal("王五", xml.Deserialize<Person>().Name);

            XElement row = XElement.Parse(XmlManager.BuildXml(People().Rows[0], "Person"));
            Assert.Equal("Person", row.Name.LocalName);
            // Each column becomes one child element whose text is the cell value, in column order.
            Assert.Equal(new[] { "1", "a" }, row.Elements().Select(e => e.Value));
        }

        [Fact]
        public void XmlHelpRoundTripAndWrappedError()
        {
            string xml = XMLHelp.XmlSerialize(new Person { Id = 4 });
            Assert.Equal(4, XMLHelp.XmlDESerializer<Person>(xml).Id);
            // Malformed XML raises InvalidOperationException, and its message names
            // XMLHelp.XmlDESerializer.
            InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => XMLHelp.XmlDESerializer<Person>("<Person>"));
            Assert.Contains("XMLHelp.XmlDESerializer", error.Message);
        }
    }
}
