// ============================================
// 文件名：          WeChatPushDetailReceive.cs
// 功能描述：        微信推送消息实体请求类
// ============================================
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// Gives typed access to 40 positional values. Each getter reads text with GetValue(index) and
    /// each setter stores text with SetValue(index, ...), both from the base class, so the
    /// properties keep no state of their own and every value round-trips through strings. Only
    /// indices 4 to 43 are used here, and the order of properties in the class does not follow the
    /// index order.
    /// </summary>
    public class WeChatPushDetailReceive : WeChatPushReceive
    {
        /// <summary>
        /// Parses received bytes using a 40-entry int array, the same count as indices 4 to 43.
        /// Read in order against those indices, the entries line up by kind: 9 at 4 and 43 (the int
        /// IDs), 200, 50 and 20 at 5 to 7, 3000 at 22 and 2000 at 41 and 42 (the string fields),
        /// and 16 at every double field.
        /// </summary>
        public WeChatPushDetailReceive(byte[] source)
            : base(source, new int[]{
                9,200,50,20,
			    16,16,16,16,16,16,16,
			    16,16,16,16,16,16,16,3000,
			    16,16,16,16,16,16,16,
			    16,16,16,16,16,16,16,
			    16,16,16,16,2000,2000,
			    9
		    })
        { }

        /// <summary>
        /// Creates an empty instance to be filled through the setters. It passes its own literal of
        /// the same array as the byte constructor, so the two lists must be edited together or the
        /// two ways of building this class would disagree.
        /// </summary>
        public WeChatPushDetailReceive()
            : base(new int[]{
                9,200,50,20,
			    16,16,16,16,16,16,16,
			    16,16,16,16,16,16,16,3000,
			    16,16,16,16,16,16,16,
			    16,16,16,16,16,16,16,
			    16,16,16,16,2000,2000,
			    9
		    })
        { }

        /// <summary>
        /// Declared first but stored at index 43, the last one, after the description at 42. Null
        /// or empty text reads as 0, so an unset ID and an ID of 0 cannot be told apart here.
        /// </summary>
        [Description("内码"), Category("数据段")]
        public int WECHATPUSHDETAIL_ID
        {
            // Only null or empty is mapped to 0. int.Parse throws FormatException for text like
            // "12.5" or "abc", and OverflowException for values outside Int32 such as
            // "3000000000".
            get { return string.IsNullOrEmpty(this.GetValue(43)) ? 0 : int.Parse(this.GetValue(43)); }
            set { this.SetValue(43, value.ToString()); }
        }
        /// <summary>
        /// Index 4. WeChatPushDetailSend keeps this field and the three strings after it at the
        /// same indices 4 to 7, while its own ID moves to 8.
        /// </summary>
        [Description("微信内码"), Category("数据段")]
        public int RTWECHATPUSH_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(4)) ? 0 : int.Parse(this.GetValue(4)); }
            set { this.SetValue(4, value.ToString()); }
        }
        [Description("统计范围"), Category("数据段")]
        public string DIRECTION_IDS
        {
            // String fields pass straight through in both directions, with no parsing and no
            // mapping of empty text to a default.
            get { return this.GetValue(5); }
            set { this.SetValue(5, value); }
        }
        [Description("用户名称"), Category("数据段")]
        public string USER_NAME
        {
            get { return this.GetValue(6); }
            set { this.SetValue(6, value); }
        }
        [Description("统计时间"), Category("数据段")]
        public string STATISTICS_DATE
        {
            get { return this.GetValue(7); }
            set { this.SetValue(7, value); }
        }
        [Description("当日营收"), Category("数据段")]
        public double CURRENT_TOTALPRICE
        {
            // double.Parse and ToString here use the current culture, so 1234.5 is written as
            // "1234.5" under a culture with a point decimal separator and "1234,5" under one with
            // a comma. Read back under en-US, "1234,5" parses as 12345 because the comma is taken
            // as a group separator, so writer and reader must share a culture.
            get { return string.IsNullOrEmpty(this.GetValue(8)) ? 0 : double.Parse(this.GetValue(8)); }
            set { this.SetValue(8, value.ToString()); }
        }
        [Description("实收金额"), Category("数据段")]
        public double CASHPAY
        {
            get { return string.IsNullOrEmpty(this.GetValue(9)) ? 0 : double.Parse(this.GetValue(9)); }
            set { this.SetValue(9, value.ToString()); }
        }
        [Description("长款"), Category("数据段")]
        public double DIFFERENT_PRICE_MORE
        {
            get { return string.IsNullOrEmpty(this.GetValue(10)) ? 0 : double.Parse(this.GetValue(10)); }
            set { this.SetValue(10, value.ToString()); }
        }
        [Description("短款"), Category("数据段")]
        public double DIFFERENT_PRICE_LESS
        {
            get { return string.IsNullOrEmpty(this.GetValue(11)) ? 0 : double.Parse(this.GetValue(11)); }
            set { this.SetValue(11, value.ToString()); }
        }
        /// <summary>
        /// TICKETCOUNT is read as a double, so text such as "12.0" parses here, where an int field
        /// like WECHATPUSHDETAIL_ID would throw.
        /// </summary>
        [Description("客单数量"), Category("数据段")]
        public double TICKETCOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(12)) ? 0 : double.Parse(this.GetValue(12)); }
            set { this.SetValue(12, value.ToString()); }
        }
        [Description("优惠金额"), Category("数据段")]
        public double TOTALOFFAMOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(13)) ? 0 : double.Parse(this.GetValue(13)); }
            set { this.SetValue(13, value.ToString()); }
        }
        [Description("移动支付"), Category("数据段")]
        public double MOBILEPAYMENT
        {
            get { return string.IsNullOrEmpty(this.GetValue(14)) ? 0 : double.Parse(this.GetValue(14)); }
            set { this.SetValue(14, value.ToString()); }
        }
        [Description("商品种类"), Category("数据段")]
        public double COMMODITY_COUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(15)) ? 0 : double.Parse(this.GetValue(15)); }
            set { this.SetValue(15, value.ToString()); }
        }
        /// <summary>
        /// Like every double field, PASS_COUNT and TOTAL_COUNT at 16 and 17 are stored
        /// independently; the class never compares or combines them.
        /// </summary>
        [Description("已审核服务区数量"), Category("数据段")]
        public double PASS_COUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(16)) ? 0 : double.Parse(this.GetValue(16)); }
            set { this.SetValue(16, value.ToString()); }
        }
        [Description("需审核服务区数量"), Category("数据段")]
        public double TOTAL_COUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(17)) ? 0 : double.Parse(this.GetValue(17)); }
            set { this.SetValue(17, value.ToString()); }
        }
        [Description("假日营收"), Category("数据段")]
        public double HOLIDAY_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(18)) ? 0 : double.Parse(this.GetValue(18)); }
            set { this.SetValue(18, value.ToString()); }
        }
        [Description("假日客单"), Category("数据段")]
        public double HOLIDAY_TICKETCOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(19)) ? 0 : double.Parse(this.GetValue(19)); }
            set { this.SetValue(19, value.ToString()); }
        }
        [Description("假日销量"), Category("数据段")]
        public double HOLIDAY_TOTALCOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(20)) ? 0 : double.Parse(this.GetValue(20)); }
            set { this.SetValue(20, value.ToString()); }
        }
        [Description("假日天数"), Category("数据段")]
        public double HOLIDAY_DAYS
        {
            get { return string.IsNullOrEmpty(this.GetValue(21)) ? 0 : double.Parse(this.GetValue(21)); }
            set { this.SetValue(21, value.ToString()); }
        }
        /// <summary>
        /// Index 22 is the only string between the double fields at 8 to 21 and 23 to 40. Its
        /// constructor entry is the largest, 3000, and its text is returned unparsed.
        /// </summary>
        [Description("促销信息"), Category("数据段")]
        public string PROMOTION_REVENUES
        {
            get { return this.GetValue(22); }
            set { this.SetValue(22, value); }
        }
        [Description("近一周营收"), Category("数据段")]
        public double WEEK_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(23)) ? 0 : double.Parse(this.GetValue(23)); }
            set { this.SetValue(23, value.ToString()); }
        }
        [Description("日均营收"), Category("数据段")]
        public double WEEK_AVERAGEPRICE
        {
            get { return string.IsNullOrEmpty(this.GetValue(24)) ? 0 : double.Parse(this.GetValue(24)); }
            set { this.SetValue(24, value.ToString()); }
        }
        /// <summary>
        /// The comparison figures are stored as supplied. Setting WEEK_REVENUE or WEEK_AVERAGEPRICE
        /// does not change WEEK_YEARONYEAR, and the same holds for the MONTH_ and YEAR_ groups
        /// below.
        /// </summary>
        [Description("较日均"), Category("数据段")]
        public double WEEK_YEARONYEAR
        {
            get { return string.IsNullOrEmpty(this.GetValue(25)) ? 0 : double.Parse(this.GetValue(25)); }
            set { this.SetValue(25, value.ToString()); }
        }
        [Description("近一月营收"), Category("数据段")]
        public double MONTH_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(26)) ? 0 : double.Parse(this.GetValue(26)); }
            set { this.SetValue(26, value.ToString()); }
        }
        [Description("月均营收"), Category("数据段")]
        public double MONTH_AVERAGEPRICE
        {
            get { return string.IsNullOrEmpty(this.GetValue(27)) ? 0 : double.Parse(this.GetValue(27)); }
            set { this.SetValue(27, value.ToString()); }
        }
        [Description("较日均"), Category("数据段")]
        public double MONTH_YEARONYEAR
        {
            get { return string.IsNullOrEmpty(this.GetValue(28)) ? 0 : double.Parse(this.GetValue(28)); }
            set { this.SetValue(28, value.ToString()); }
        }
        [Description("本年累计营收"), Category("数据段")]
        public double YEAR_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(29)) ? 0 : double.Parse(this.GetValue(29)); }
            set { this.SetValue(29, value.ToString()); }
        }
        [Description("日均营收"), Category("数据段")]
        public double YEAR_AVERAGEPRICE
        {
            get { return string.IsNullOrEmpty(this.GetValue(30)) ? 0 : double.Parse(this.GetValue(30)); }
            set { this.SetValue(30, value.ToString()); }
        }
        [Description("较日均"), Category("数据段")]
        public double YEAR_YEARONYEAR
        {
            get { return string.IsNullOrEmpty(this.GetValue(31)) ? 0 : double.Parse(this.GetValue(31)); }
            set { this.SetValue(31, value.ToString()); }
        }
        /// <summary>
        /// YEAR_TOTALPRICE at 32 is another plain stored value, not computed from YEAR_REVENUE or
        /// YEAR_AVERAGEPRICE.
        /// </summary>
        [Description("本年度预计营收"), Category("数据段")]
        public double YEAR_TOTALPRICE
        {
            get { return string.IsNullOrEmpty(this.GetValue(32)) ? 0 : double.Parse(this.GetValue(32)); }
            set { this.SetValue(32, value.ToString()); }
        }
        /// <summary>
        /// The business-type figures at 33 to 36 and the area-type figures at 37 to 40 are separate
        /// slots. Nothing here sums them or sets them against CURRENT_TOTALPRICE.
        /// </summary>
        [Description("商超营收"), Category("数据段")]
        public double MARKET_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(33)) ? 0 : double.Parse(this.GetValue(33)); }
            set { this.SetValue(33, value.ToString()); }
        }
        [Description("餐饮营收"), Category("数据段")]
        public double RESTAURANT_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(34)) ? 0 : double.Parse(this.GetValue(34)); }
            set { this.SetValue(34, value.ToString()); }
        }
        [Description("小吃营收"), Category("数据段")]
        public double SNACK_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(35)) ? 0 : double.Parse(this.GetValue(35)); }
            set { this.SetValue(35, value.ToString()); }
        }
        [Description("其他营收"), Category("数据段")]
        public double OTHER_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(36)) ? 0 : double.Parse(this.GetValue(36)); }
            set { this.SetValue(36, value.ToString()); }
        }
        [Description("综合服务区营收"), Category("数据段")]
        public double COMPREHENSIVE_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(37)) ? 0 : double.Parse(this.GetValue(37)); }
            set { this.SetValue(37, value.ToString()); }
        }
        [Description("主题服务区营收"), Category("数据段")]
        public double THEME_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(38)) ? 0 : double.Parse(this.GetValue(38)); }
            set { this.SetValue(38, value.ToString()); }
        }
        [Description("标配服务区营收"), Category("数据段")]
        public double STANDARD_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(39)) ? 0 : double.Parse(this.GetValue(39)); }
            set { this.SetValue(39, value.ToString()); }
        }
        [Description("停车区营收"), Category("数据段")]
        public double PAKINGZONE_REVENUE
        {
            get { return string.IsNullOrEmpty(this.GetValue(40)) ? 0 : double.Parse(this.GetValue(40)); }
            set { this.SetValue(40, value.ToString()); }
        }
        /// <summary>
        /// Unlike the other revenue properties, index 41 is a string and is not parsed, so it can
        /// carry any text. Its constructor entry is 2000, the same as the description's at 42.
        /// </summary>
        [Description("服务区营收"), Category("数据段")]
        public string SERVERPART_REVENUE
        {
            get { return this.GetValue(41); }
            set { this.SetValue(41, value); }
        }
        /// <summary>
        /// Index 42, the last string. The ID at 43 follows it in storage even though the ID is
        /// declared at the top of the class.
        /// </summary>
        [Description("备注"), Category("数据段")]
        public string WECHATPUSHDETAIL_DESC
        {
            get { return this.GetValue(42); }
            set { this.SetValue(42, value); }
        }
    }
}
