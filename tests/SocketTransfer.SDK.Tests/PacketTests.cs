/*
 * Checks the fixed-width GBK packet classes and EventsCommodity.DoEvent. Every packet type is
 * filled by reflection, encoded with ResetSize and parsed back through its byte-array constructor.
 * The other tests encode receive packets, pass the bytes to DoEvent and read the reply with the
 * matching send class: store packets go by their ReceiveType, and WeChat push packets are answered
 * when 2 is passed as the second argument. A short buffer, an unknown type or a packet passed with
 * the wrong second argument gives null. Socket.Disperse and Aggregate are checked as inverse
 * splits of one buffer.
 */
using System;
using System.Linq;
using System.Reflection;
using SocketTransfer.SDK;
using Xunit;

namespace SocketTransfer.SDK.Tests
{
    /// <summary>定长 GBK 数据包与 EventsCommodity.DoEvent 的应答</summary>
    public class PacketTests
    {
        public PacketTests() { Support.NewLogFolder(); }

        /// <summary>给每个数据段一个不同的值，用字节数组重新解析后逐一比较</summary>
        [Theory]
        [InlineData(typeof(EndAccountReceive))] [InlineData(typeof(EndAccountSend))]
        [InlineData(typeof(DataCollectionReceive))] [InlineData(typeof(DataCollectionSend))]
        [InlineData(typeof(CommoditySaleReceive))] [InlineData(typeof(CommoditySaleSend))]
        [InlineData(typeof(SellDataReceive))] [InlineData(typeof(SellDataSend))]
        [InlineData(typeof(ServerpartReceive))] [InlineData(typeof(ServerpartSend))]
        [InlineData(typeof(ServerpartShopReceive))] [InlineData(typeof(ServerpartShopSend))]
        [InlineData(typeof(Transfer_SaleReceive))] [InlineData(typeof(Transfer_SaleSend))]
        [InlineData(typeof(Transfer_SellDataReceive))] [InlineData(typeof(Transfer_SellDataSend))]
        [InlineData(typeof(TransferTool))]
        [InlineData(typeof(WeChatPushDetailReceive))] [InlineData(typeof(WeChatPushDetailSend))]
        [InlineData(typeof(WeChatPushSaleReceive))] [InlineData(typeof(WeChatPushSaleSend))]
        public void EveryFieldRoundTripsThroughItsOwnSegment(Type packetType)
        {
            // Only settable properties declared in the SDK namespace count as segments; Size is
            // left out because ResetSize computes it.
            PropertyInfo[] fields = packetType.GetProperties()
                .Where(p => p.CanWrite && p.Name != "Size" && p.DeclaringType.Namespace == "SocketTransfer.SDK").ToArray();
            // An empty selection would let both loops pass without checking anything.
            Assert.NotEmpty(fields);
            object packet = Activator.CreateInstance(packetType);
            for (int i = 0; i < fields.Length; i++)
            {
                // Segment i gets value i + 1, so swapped or overlapping segments read back each
                // other's values. For the third field that is 3 for an int, 3.5 for a double and
                // "v3" otherwise.
                fields[i].SetValue(packet, Value(fields[i].PropertyType, i + 1));
            }
            // ResetSize returns the encoded bytes; it is called by name because the type is only
            // known at run time.
            byte[] bytes = (byte[])packetType.GetMethod("ResetSize").Invoke(packet, null);

            // The byte-array constructor is the parser, so the new instance holds only what came
            // through the bytes.
            object parsed = Activator.CreateInstance(packetType, bytes);
            for (int i = 0; i < fields.Length; i++)
            {
                Assert.Equal(Value(fields[i].PropertyType, i + 1), fields[i].GetValue(parsed));
            }
        }

        /// <summary>
        /// Only int and double are special-cased; every other property is given a string, and
        /// SetValue throws for a property that takes neither.
        /// </summary>
        private static object Value(Type type, int n)
        {
            if (type == typeof(int)) return n;
            if (type == typeof(double)) return n + 0.5;
            return "v" + n;
        }

        [Fact]
        public void TextIsGbkAndSizeCountsItsBytes()
        {
            TransferTool tool = new TransferTool { SERVERPARTCODE = "1001", SERVERPART_NAME = "服务区" };
            byte[] bytes = tool.ResetSize();

            // Code page 936 is GBK, where each of these three characters takes two bytes.
            Assert.Equal(936, tool.Encoding.CodePage);
            // The name segment starts at byte 50 (41 + 9) and begins with the name's six GBK
            // bytes.
            Assert.Equal(new[] { 0xB7, 0xFE, 0xCE, 0xF1, 0xC7, 0xF8 }, bytes.Skip(41 + 9).Take(6).Select(b => (int)b));
            // 各段以空格补足宽度；包长 = 末尾空段之前的字节数（含包长段与中间的空段），再算一次不变
            Assert.Equal(41 + 9 + 50, new TransferTool(bytes).Size);
            // Encoding a second time gives identical bytes, so writing Size does not change the
            // packet that Size measures.
            Assert.Equal(bytes, tool.ResetSize());
            Assert.Equal("服务区", new TransferTool(bytes).SERVERPART_NAME);
        }

        [Fact]
        public void DisperseAndAggregateSplitAndJoinBuffers()
        {
            byte[] buffer = { 1, 2, 3, 4, 5, 6 };

            // The lengths 1, 2 and 3 cut the buffer into consecutive parts, and Aggregate joins
            // the parts back with the same lengths.
            byte[][] parts = Socket.Disperse(buffer, 1, 2, 3);

            Assert.Equal(new byte[] { 2, 3 }, parts[1]);
            Assert.Equal(new byte[] { 4, 5, 6 }, parts[2]);
            Assert.Equal(buffer, Socket.Aggregate(parts, 1, 2, 3));
        }

        /// <summary>
        /// Sets the header that all store receive packets share; the replies are expected to echo
        /// it.
        /// </summary>
        private static T Header<T>(T packet, int receiveType) where T : SocketReceive
        {
            packet.SERVERPARTCODE = "1001";
            packet.SHOPCODE = "101";
            packet.MACHINECODE = "01";
            packet.ReceiveType = receiveType;
            packet.TRANSFER_ID = 55;
            return packet;
        }

        [Fact]
        public void StorePacketsAreAnsweredWithTheMatchingSendPacket()
        {
            EndAccountReceive endAccount = Header(new EndAccountReceive(), 0);
            endAccount.FLAG = 1;
            endAccount.ENDACCOUNT_STARTDATE = "2026/12/10 08:00:00";
            endAccount.ENDACCOUNT_DATE = "2026/12/10 20:00:00";
            // An EndAccount packet is answered with an EndAccountSend that repeats the header, the
            // flag and both dates.
            EndAccountSend endAccountReply = new EndAccountSend(EventsCommodity.DoEvent(endAccount.ResetSize()));
            Assert.Equal(new object[] { 0, "1001", "101", "01", 55, 1, "2026/12/10 08:00:00", "2026/12/10 20:00:00" },
                new object[] { endAccountReply.ReceiveType, endAccountReply.SERVERPARTCODE, endAccountReply.SHOPCODE, endAccountReply.MACHINECODE,
                               endAccountReply.TRANSFER_ID, endAccountReply.FLAG, endAccountReply.ENDACCOUNT_STARTDATE, endAccountReply.ENDACCOUNT_DATE });

            Transfer_SellDataReceive sellData = Header(new Transfer_SellDataReceive(), 1);
            sellData.SELLDATA_DATE = "2026/12/10 09:00:00";
            sellData.TICKETCODE = "T0001";
            // ReceiveType 1 is answered with Transfer_SellDataSend, carrying the sale time and
            // ticket code back.
            Transfer_SellDataSend sellDataReply = new Transfer_SellDataSend(EventsCommodity.DoEvent(sellData.ResetSize()));
            Assert.Equal(new object[] { 1, 55, "2026/12/10 09:00:00", "T0001" },
                new object[] { sellDataReply.ReceiveType, sellDataReply.TRANSFER_ID, sellDataReply.SELLDATA_DATE, sellDataReply.TICKETCODE });

            CommoditySaleReceive commoditySale = Header(new CommoditySaleReceive(), 2);
            commoditySale.STARTDATE = "2026/12/10 00:00:00";
            commoditySale.ENDDATE = "2026/12/10 23:59:59";
            CommoditySaleSend commoditySaleReply = new CommoditySaleSend(EventsCommodity.DoEvent(commoditySale.ResetSize()));
            Assert.Equal(new object[] { 2, "1001", 55, "2026/12/10 00:00:00", "2026/12/10 23:59:59" },
                new object[] { commoditySaleReply.ReceiveType, commoditySaleReply.SERVERPARTCODE, commoditySaleReply.TRANSFER_ID, commoditySaleReply.STARTDATE, commoditySaleReply.ENDDATE });

            Transfer_SaleReceive sale = Header(new Transfer_SaleReceive(), 3);
            sale.STARTDATE = "2026/12/10 00:00:00";
            Transfer_SaleSend saleReply = new Transfer_SaleSend(EventsCommodity.DoEvent(sale.ResetSize()));
            Assert.Equal(new object[] { 3, "101", 55, "2026/12/10 00:00:00" },
                new object[] { saleReply.ReceiveType, saleReply.SHOPCODE, saleReply.TRANSFER_ID, saleReply.STARTDATE });

            // ReceiveType 6 is answered with the MAC address, collection type and id.
            DataCollectionReceive collection = Header(new DataCollectionReceive(), 6);
            collection.MACADDRESS = "00-11-22-33-44-55";
            collection.DATACOLLECTION_TYPE = 2;
            collection.DATACOLLECTION_ID = 9;
            DataCollectionSend collectionReply = new DataCollectionSend(EventsCommodity.DoEvent(collection.ResetSize()));
            Assert.Equal(new object[] { 6, "00-11-22-33-44-55", 2, 9 },
                new object[] { collectionReply.ReceiveType, collectionReply.MACADDRESS, collectionReply.DATACOLLECTION_TYPE, collectionReply.DATACOLLECTION_ID });
        }

        [Fact]
        public void ReplySizeIsTheReplyLength()
        {
            // The Size segment of the reply must equal Socket.Length of the reply's bytes.
            byte[] reply = EventsCommodity.DoEvent(Header(new EndAccountReceive(), 0).ResetSize());

            Assert.Equal(Socket.Length(reply), new EndAccountSend(reply).Size);
        }

        [Fact]
        public void ShortOrUnknownPacketGivesNullAndAReceiveLogLine()
        {
            // Two digit bytes cannot hold a header, so DoEvent logs GetValue Error! and returns
            // null.
            Assert.Null(EventsCommodity.DoEvent(new byte[] { (byte)'1', (byte)'0' }));
            Assert.Contains("GetValue Error!", Support.ReceiveLog());

            // ReceiveType 9 has no handler, so a complete packet is still answered with null and
            // logged.
            Assert.Null(EventsCommodity.DoEvent(Header(new EndAccountReceive(), 9).ResetSize()));
            Assert.Contains("未定义接受方法或数据包不完整!", Support.ReceiveLog());

            // 门店数据包不是微信推送包
            Assert.Null(EventsCommodity.DoEvent(Header(new EndAccountReceive(), 0).ResetSize(), 3));
        }

        [Fact]
        public void WeChatPushPacketsAreAnsweredWithType2()
        {
            // WeChat packets have no service-area header; ReceiveType 4 selects the detail reply
            // and 5 the sale reply.
            WeChatPushDetailReceive detail = new WeChatPushDetailReceive
            {
                PROVINCE_CODE = "340000", GROUP_TYPE = 1, ReceiveType = 4, WECHATPUSHDETAIL_ID = 77,
                RTWECHATPUSH_ID = 5, DIRECTION_IDS = "1,2", USER_NAME = "张三", STATISTICS_DATE = "2026/12/10 00:00:00"
            };
            // Passing 2 as the second argument sends the bytes to the WeChat handlers.
            WeChatPushDetailSend detailReply = new WeChatPushDetailSend(EventsCommodity.DoEvent(detail.ResetSize(), 2));
            Assert.Equal(new object[] { 4, "340000", 1, 77, 5, "1,2", "张三", "2026/12/10 00:00:00" },
                new object[] { detailReply.ReceiveType, detailReply.PROVINCE_CODE, detailReply.GROUP_TYPE, detailReply.WECHATPUSHDETAIL_ID,
                               detailReply.RTWECHATPUSH_ID, detailReply.DIRECTION_IDS, detailReply.USER_NAME, detailReply.STATISTICS_DATE });

            WeChatPushSaleReceive sale = new WeChatPushSaleReceive
            {
                PROVINCE_CODE = "340000", GROUP_TYPE = 2, ReceiveType = 5, WECHATPUSHSALES_ID = 8, WECHATPUSHDETAIL_ID = 77, DATA_TYPE = 3
            };
            WeChatPushSaleSend saleReply = new WeChatPushSaleSend(EventsCommodity.DoEvent(sale.ResetSize(), 2));
            Assert.Equal(new object[] { 5, 2, 8, 77, 3 },
                new object[] { saleReply.ReceiveType, saleReply.GROUP_TYPE, saleReply.WECHATPUSHSALES_ID, saleReply.WECHATPUSHDETAIL_ID, saleReply.DATA_TYPE });

            // 微信推送包的接收类型 0 不是已定义的推送
            Assert.Null(EventsCommodity.DoEvent(new WeChatPushDetailReceive { ReceiveType = 0 }.ResetSize(), 2));
        }
    }
}
