/*
 * Tests two dispatch classes. EventsCommodityNew serializes a string array, answers it according
 * to the type code in item 0 and fills an object's properties from an array; EventsCommodity
 * copies same-named properties, casts with a fallback and checks base types. Answer chains
 * ObjectToBytes, DoEvent and BytesToObject, so each test sees the reply as a caller would. The
 * failure tests read the receive log through Support.ReceiveLog to find the line written for the
 * rejected input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using SocketTransfer.SDK;
using Xunit;

namespace SocketTransfer.SDK.Tests
{
    /// <summary>EventsCommodityNew 的字符串数组应答与对象赋值，EventsCommodity 的对象复制</summary>
    public class ArrayAndObjectTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Support.NewLogFolder runs before every
        /// test.
        /// </summary>
        public ArrayAndObjectTests() { Support.NewLogFolder(); }

        /// <summary>
        /// Round trip of one request: the array is serialized, DoEvent answers the bytes, and the
        /// reply is deserialized; the cast fails the test if the reply is not a string array.
        /// </summary>
        private static string[] Answer(params string[] files)
        {
            return (string[])EventsCommodityNew.BytesToObject(EventsCommodityNew.DoEvent(EventsCommodityNew.ObjectToBytes(files)));
        }

        /// <summary>每个类型码从收到的数组中挑出的项；负数从末尾数起</summary>
        [Theory]
        [InlineData(0, new[] { 0, 21, 4 })]
        [InlineData(1, new[] { 0, 1, 2, 17 })]
        [InlineData(2, new[] { 0, 30, 2 })]
        [InlineData(3, new[] { 0, 1, 2, 3 })]
        [InlineData(4, new[] { 0, 1, 41 })]
        [InlineData(5, new[] { 0, 1, 15 })]
        [InlineData(7, new[] { 0, -2, 5 })]
        [InlineData(8, new[] { 0, -3, 3 })]
        [InlineData(9, new[] { 0, 1, 8 })]
        [InlineData(10, new[] { 0, -4, -2, -1 })]
        [InlineData(11, new[] { 0, -3, -1 })]
        [InlineData(12, new[] { 0, -4, -2, -1 })]
        [InlineData(20, new[] { 0, 24, 3 })]
        [InlineData(21, new[] { 0, 25, 3 })]
        [InlineData(23, new[] { 0, 4, 2, 19 })]
        [InlineData(24, new[] { 0, 1 })]
        [InlineData(25, new[] { 0, 1, 2, 3, 4, 5, 6, 8 })]
        [InlineData(26, new[] { 0, 1, 7, 8, 2, 3, 4, 6 })]
        public void EachTypeCodeAnswersItsPickOfTheArray(int code, int[] picks)
        {
            // Fifty distinct items, f0 to f49, let each answered item be traced back to its index;
            // item 0 is then overwritten with the type code.
            string[] files = Enumerable.Range(0, 50).Select(i => "f" + i).ToArray();
            files[0] = code.ToString();

            // Negative picks count from the end. With 50 items, -2 maps to index 48, so code 7
            // expects { "7", "f48", "f5" }. Pick 0 is always the code itself.
            Assert.Equal(picks.Select(i => files[i < 0 ? files.Length + i : i]), Answer(files));
        }

        [Fact]
        public void EchoAndTestCodesAnswerTheArrayItself()
        {
            // Codes 99 and 6 echo the array unchanged, here with three items and with two.
            Assert.Equal(new[] { "99", "a", "b" }, Answer("99", "a", "b"));
            Assert.Equal(new[] { "6", "a" }, Answer("6", "a"));

            // Code 100 keeps items 0 and 3, puts "Recieve" in item 1 and the current time in item
            // 2; the time is only checked to parse and to lie within a minute of now.
            string[] test = Answer("100", "a", "b", "c");
            Assert.Equal(new[] { "100", "Recieve", "c" }, new[] { test[0], test[1], test[3] });
            Assert.True(DateTime.Now - DateTime.Parse(test[2]) < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void EmptyArrayOrOtherTypeGivesNullAndALogLine()
        {
            // An empty array has no type code, so DoEvent returns null and logs 非法数据包!.
            Assert.Null(EventsCommodityNew.DoEvent(EventsCommodityNew.ObjectToBytes(new string[0])));
            Assert.Contains("非法数据包!", Support.ReceiveLog());

            // With 2 as the second argument, even the echo code 99 gets no answer and the
            // undefined-or-incomplete line is logged.
            Assert.Null(EventsCommodityNew.DoEvent(EventsCommodityNew.ObjectToBytes(new[] { "99" }), 2));
            Assert.Contains("未定义接受方法或数据包不完整!", Support.ReceiveLog());

            // Bytes that do not deserialize give null and a log line with the DoEvent(byte):
            // prefix.
            Assert.Null(EventsCommodityNew.DoEvent(new byte[] { 1, 2, 3 }));
            Assert.Contains("DoEvent(byte):", Support.ReceiveLog());

            // 字符串数组以外的对象在反序列化时即被拒绝，不会被创建
            Assert.Throws<SerializationException>(() => EventsCommodityNew.BytesToObject(EventsCommodityNew.ObjectToBytes(new List<string> { "99" })));
        }

        /// <summary>
        /// Target for Assignment_Test with one property of each kind checked here: string, bool,
        /// int, double and nullable DateTime.
        /// </summary>
        public class Shop
        {
            public string NAME { get; set; }
            public bool VALID { get; set; }
            public int COUNT { get; set; }
            public double AMOUNT { get; set; }
            public DateTime? OPENED { get; set; }
        }

        /// <summary>
        /// Its single long property is of a type Assignment_Test refuses.
        /// </summary>
        public class Unsupported
        {
            public long ID { get; set; }
        }

        [Fact]
        public void AssignmentTestFillsAnObjectFromAnArray()
        {
            Shop shop = new Shop();
            // Item 0 names the table, and SERVERPART is accepted. Items 1 to 5 fill NAME, VALID,
            // COUNT, AMOUNT and OPENED in that order, each parsed to its property's type.
            EventsCommodityNew.Assignment_Test(shop, "SERVERPART", "服务区", "True", "3", "2.5", "2026-12-10 08:30:00");
            Assert.Equal(new object[] { "服务区", true, 3, 2.5, new DateTime(2026, 12, 10, 8, 30, 0) },
                new object[] { shop.NAME, shop.VALID, shop.COUNT, shop.AMOUNT, shop.OPENED });

            // Empty items give "" for the string, 0, 0.0 and null for the date. "false" is
            // accepted just as "True" was.
            EventsCommodityNew.Assignment_Test(shop, "SERVERPART", "", "false", "", "", "");
            Assert.Equal(new object[] { "", false, 0, 0.0, null }, new object[] { shop.NAME, shop.VALID, shop.COUNT, shop.AMOUNT, shop.OPENED });
        }

        [Fact]
        public void AssignmentTestRejectsBadArrays()
        {
            // Two items cannot cover five properties, so the index check fails.
            Assert.Equal("数组索引异常，请检查数组是否包含表名和泛型实体属性索引",
                Assert.Throws<Exception>(() => EventsCommodityNew.Assignment_Test(new Shop(), "SERVERPART", "a")).Message);
            // The item count fits here, so the failure comes from the unknown table name.
            Assert.Equal("数组索引第0项，请在本方法switch中设置表名",
                Assert.Throws<Exception>(() => EventsCommodityNew.Assignment_Test(new Shop(), "SHOP", "a", "true", "1", "1", "")).Message);
            // One item fits the one property, so the error is the unsupported long type.
            Assert.Equal("泛型中存在不支持的数据类型",
                Assert.Throws<Exception>(() => EventsCommodityNew.Assignment_Test(new Unsupported(), "SERVERPART", "1")).Message);
            // A slash-separated date without a time is rejected with the format message.
            Assert.Equal("请检查您的是 时间类型是否为：yyyy-MM-dd HH:mm:ss",
                Assert.Throws<Exception>(() => EventsCommodityNew.Assignment_Test(new Shop(), "SERVERPART", "a", "true", "1", "1", "2026/12/10")).Message);
        }

        /// <summary>
        /// Source and Target share names but differ in nullable integer widths, so Assignment must
        /// convert long to int, short to int, int to long, and int and long to short.
        /// </summary>
        public class Source
        {
            public string NAME { get; set; }
            public long? BIG { get; set; }
            public short? SMALL { get; set; }
            public int? MID { get; set; }
            public int? NARROW { get; set; }
            public long? WIDE { get; set; }
            public string SKIPPED { get; set; }
            public int? EMPTY { get; set; }
        }

        public class Target
        {
            public string NAME { get; set; }
            public int? BIG { get; set; }
            public int? SMALL { get; set; }
            public long? MID { get; set; }
            public short? NARROW { get; set; }
            public short? WIDE { get; set; }
            public string SKIPPED { get; set; }
            public long? EMPTY { get; set; }
        }

        [Fact]
        public void AssignmentCopiesSameNamedPropertiesAcrossNullableIntegers()
        {
            Source source = new Source { NAME = "n", BIG = 5, SMALL = 6, MID = 7, NARROW = 8, WIDE = 9, SKIPPED = "s" };
            // SKIPPED is excluded by name and Source.EMPTY stays null, so the target's "keep" and
            // 1 must both survive the copy.
            Target target = new Target { SKIPPED = "keep", EMPTY = 1 };

            EventsCommodity.Assignment(source, target, "SKIPPED");

            // Boxed values compare with their types, so 7L and (short)8 also check that the target
            // properties received the converted types.
            Assert.Equal(new object[] { "n", 5, 6, 7L, (short)8, (short)9, "keep", 1L },
                new object[] { target.NAME, target.BIG, target.SMALL, target.MID, target.NARROW, target.WIDE, target.SKIPPED, target.EMPTY });
        }

        [Fact]
        public void ParseCastsOrFallsBackAndIsTypeFollowsBaseTypes()
        {
            // An int value passes through; DBNull and the string "5" both fall back to 7, so
            // strings are not parsed.
            Assert.Equal(5, EventsCommodity.Parse(5, 0));
            Assert.Equal(7, EventsCommodity.Parse(DBNull.Value, 7));
            Assert.Equal(7, EventsCommodity.Parse("5", 7));

            // EndAccountReceive is accepted as a SocketReceive by Header in PacketTests, so the
            // base-type check finds that full name but not SocketSend.
            Assert.True(EventsCommodity.IsType(typeof(EndAccountReceive), "SocketTransfer.SDK.SocketReceive"));
            Assert.False(EventsCommodity.IsType(typeof(EndAccountReceive), "SocketTransfer.SDK.SocketSend"));
        }

        [Theory]
        [InlineData(0, "EndAccount")] [InlineData(1, "SellData")] [InlineData(2, "CommoditySale")]
        [InlineData(3, "Transfer_Sale")] [InlineData(4, "WeChatPushDetail")] [InlineData(5, "WeChatPushSale")]
        [InlineData(6, "DataCollection")] [InlineData(7, "")]
        public void ReceiveTypesHaveTheirNames(int receiveType, string name)
        {
            // Receive types 0 to 6 map to packet names, and 7 maps to an empty string.
            Assert.Equal(name, CommonHelper.GetSendType(receiveType));
        }
    }
}
