/*
 * Defines fixed-width packet classes for EndAccount and DataCollection messages, plus a static
 * dispatcher that turns a raw received packet into reply bytes. Each Receive or Send class hands
 * the base class an array of field widths. Its properties read and write fields by index through
 * GetValue and SetValue, and numeric fields are parsed from text, with empty text read as 0.
 * EventsCommodity.DoEvent reads a packet's header, picks a typed receive class by ReceiveType,
 * builds the matching Send through a private overload that copies the identifying fields, and
 * returns that Send's bytes, or null after logging on any failure. Reflection helpers for copying
 * properties and checking types sit alongside a file reader and an error-log writer driven by
 * AppSettings.
 */
namespace SocketTransfer.SDK
{
	using System;
	using System.Text;
	using System.Configuration;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Reflection.Emit;
	using Newtonsoft.Json;
	
	/// <summary>
	/// SocketTransfer. EndAccountReceive
	/// </summary>
	public class EndAccountReceive : SocketReceive
	{
		/// <summary>
		/// Init
		/// </summary>
		public EndAccountReceive(byte[] source) : base(source, new int[]{16, 6, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 2, 20, 20})
		{
		}

		/// <summary>
		/// Init
		/// </summary>
		public EndAccountReceive() : base(new int[]{16, 6, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 16, 2, 20, 20})
		{
		}
		
		/// <summary>
		/// 内码
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("内码")]
		public int ENDACCOUNT_ID
		{
			// Data properties start at index 6, and the widths array has one entry per data
			// property in index order. This field therefore takes the first width, 16, FLAG at
			// index 19 takes 2, and the two dates at 20 and 21 take 20 each.
			get { 
				// Null or empty text reads as 0. Any other text goes through int.Parse, so text
				// such as "12a" throws FormatException back to whoever reads the property.
				return string.IsNullOrEmpty(GetValue(6)) ? 0 : int.Parse(GetValue(6));
			}
			set {
				// Stores the decimal text of the number, so 42 is written as "42" and the getter
				// reads it back as 42.
				SetValue(6, value.ToString());
			}
		}
		
		/// <summary>
		/// 结账人员
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("结账人员")]
		public string ENDPERSONCODE
		{
			get { 
				// String fields are passed through unchanged in both directions, with no parsing
				// or defaulting.
				return GetValue(7);
			}
			set {
				SetValue(7, value);
			}
		}
		
		/// <summary>
		/// 客单数量
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("客单数量")]
		public int TICKETCOUNT
		{
			get { 
				return string.IsNullOrEmpty(GetValue(8)) ? 0 : int.Parse(GetValue(8));
			}
			set {
				SetValue(8, value.ToString());
			}
		}
		
		/// <summary>
		/// 销售数量
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("销售数量")]
		public double TOTALCOUNT
		{
			get { 
				// double.Parse and the setter's ToString both follow the current thread culture,
				// so "12.5" reads as 12.5 when that culture uses a dot as its decimal separator.
				return string.IsNullOrEmpty(GetValue(9)) ? 0 : double.Parse(GetValue(9));
			}
			set {
				SetValue(9, value.ToString());
			}
		}
		
		/// <summary>
		/// 销售金额
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("销售金额")]
		public double TOTALSELLAMOUNT
		{
			get { 
				// Same empty-means-zero rule as the other numeric fields. An amount that was never
				// set reads as 0 rather than failing.
				return string.IsNullOrEmpty(GetValue(10)) ? 0 : double.Parse(GetValue(10));
			}
			set {
				SetValue(10, value.ToString());
			}
		}
		
		/// <summary>
		/// 优惠金额
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("优惠金额")]
		public double TOTALOFFAMOUNT
		{
			get { 
				return string.IsNullOrEmpty(GetValue(11)) ? 0 : double.Parse(GetValue(11));
			}
			set {
				SetValue(11, value.ToString());
			}
		}
		
		/// <summary>
		/// 现金支付
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("现金支付")]
		public double CASH
		{
			get { 
				return string.IsNullOrEmpty(GetValue(12)) ? 0 : double.Parse(GetValue(12));
			}
			set {
				SetValue(12, value.ToString());
			}
		}
		
		/// <summary>
		/// 信用卡
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("信用卡")]
		public double CREDITCARD
		{
			get { 
				return string.IsNullOrEmpty(GetValue(13)) ? 0 : double.Parse(GetValue(13));
			}
			set {
				SetValue(13, value.ToString());
			}
		}
		
		/// <summary>
		/// 微信支付
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("微信支付")]
		public double TICKETBILL
		{
			get { 
				return string.IsNullOrEmpty(GetValue(14)) ? 0 : double.Parse(GetValue(14));
			}
			set {
				SetValue(14, value.ToString());
			}
		}
		
		/// <summary>
		/// 会员卡
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("会员卡")]
		public double VIPPERSON
		{
			get { 
				return string.IsNullOrEmpty(GetValue(15)) ? 0 : double.Parse(GetValue(15));
			}
			set {
				SetValue(15, value.ToString());
			}
		}
		
		/// <summary>
		/// 支付宝
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("支付宝")]
		public double OTHERPAY
		{
			get { 
				return string.IsNullOrEmpty(GetValue(16)) ? 0 : double.Parse(GetValue(16));
			}
			set {
				SetValue(16, value.ToString());
			}
		}
		
		/// <summary>
		/// 消费券
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("消费券")]
		public double COSTBILL
		{
			get { 
				return string.IsNullOrEmpty(GetValue(17)) ? 0 : double.Parse(GetValue(17));
			}
			set {
				SetValue(17, value.ToString());
			}
		}
		
		/// <summary>
		/// 缴款金额
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("缴款金额")]
		public double CASHPAY
		{
			get { 
				return string.IsNullOrEmpty(GetValue(18)) ? 0 : double.Parse(GetValue(18));
			}
			set {
				SetValue(18, value.ToString());
			}
		}
		
		/// <summary>
		/// 单据类型
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("单据类型")]
		public int FLAG
		{
			get { 
				// Parsed as int from the field that takes width 2 in the constructor arrays.
				return string.IsNullOrEmpty(GetValue(19)) ? 0 : int.Parse(GetValue(19));
			}
			set {
				SetValue(19, value.ToString());
			}
		}
		
		/// <summary>
		/// 开始时间
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("开始时间")]
		public string ENDACCOUNT_STARTDATE
		{
			get { 
				return GetValue(20);
			}
			set {
				SetValue(20, value);
			}
		}
		
		/// <summary>
		/// 结束时间
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("结束时间")]
		public string ENDACCOUNT_DATE
		{
			get { 
				return GetValue(21);
			}
			set {
				SetValue(21, value);
			}
		}
		
	}
	/// <summary>
	/// SocketTransfer. EndAccountSend
	/// </summary>
	public class EndAccountSend : SocketSend
	{
		/// <summary>
		/// Init
		/// </summary>
		public EndAccountSend(byte[] source) : base(source, new int[]{16, 2, 20, 20})
		{
		}

		/// <summary>
		/// Init
		/// </summary>
		public EndAccountSend() : base(new int[]{16, 2, 20, 20})
		{
		}
		
		
		/// <summary>
		/// 内码
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("内码")]
		public int ENDACCOUNT_ID
		{
			// The four widths 16, 2, 20, 20 equal the widths of the same-named fields in
			// EndAccountReceive, so a reply field can hold whatever the request field held.
			get { 
				return string.IsNullOrEmpty(GetValue(6)) ? 0 : int.Parse(GetValue(6));
			}
			set {
				SetValue(6, value.ToString());
			}
		}
		
		/// <summary>
		/// 单据类型
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("单据类型")]
		public int FLAG
		{
			get { 
				return string.IsNullOrEmpty(GetValue(7)) ? 0 : int.Parse(GetValue(7));
			}
			set {
				SetValue(7, value.ToString());
			}
		}
		
		/// <summary>
		/// 开始时间
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("开始时间")]
		public string ENDACCOUNT_STARTDATE
		{
			get { 
				return GetValue(8);
			}
			set {
				SetValue(8, value);
			}
		}
		
		/// <summary>
		/// 结束时间
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("结束时间")]
		public string ENDACCOUNT_DATE
		{
			get { 
				return GetValue(9);
			}
			set {
				SetValue(9, value);
			}
		}
		
	}
	/// <summary>
	/// SocketTransfer. DataCollectionReceive
	/// </summary>
	public class DataCollectionReceive : SocketReceive
	{
		/// <summary>
		/// Init
		/// </summary>
		public DataCollectionReceive(byte[] source) : base(source, new int[]{50, 20, 8, 9, 50, 20, 20, 20, 4000})
		{
		}

		/// <summary>
		/// Init
		/// </summary>
		public DataCollectionReceive() : base(new int[]{50, 20, 8, 9, 50, 20, 20, 20, 4000})
		{
		}
		
		/// <summary>
		/// MAC地址
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("MAC地址")]
		public string MACADDRESS
		{
			// Widths here are 50, 20, 8 and 9 for the four key fields, then 50 for MACHINENAME, 20
			// for each of the three totals and 4000 for TICKET_INFO at index 14.
			get { 
				return GetValue(6);
			}
			set {
				SetValue(6, value);
			}
		}
		
		/// <summary>
		/// 采集时间
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("采集时间")]
		public string DATACOLLECTION_DATE
		{
			get { 
				return GetValue(7);
			}
			set {
				SetValue(7, value);
			}
		}
		
		/// <summary>
		/// 采集类型
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("采集类型")]
		public int DATACOLLECTION_TYPE
		{
			get { 
				return string.IsNullOrEmpty(GetValue(8)) ? 0 : int.Parse(GetValue(8));
			}
			set {
				SetValue(8, value.ToString());
			}
		}
		
		/// <summary>
		/// 内码
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("内码")]
		public int DATACOLLECTION_ID
		{
			get { 
				return string.IsNullOrEmpty(GetValue(9)) ? 0 : int.Parse(GetValue(9));
			}
			set {
				SetValue(9, value.ToString());
			}
		}
		
		/// <summary>
		/// 计算机名
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("计算机名")]
		public string MACHINENAME
		{
			get { 
				return GetValue(10);
			}
			set {
				SetValue(10, value);
			}
		}
		
		/// <summary>
		/// 销售数量
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("销售数量")]
		public double TOTAL_COUNT
		{
			get { 
				return string.IsNullOrEmpty(GetValue(11)) ? 0 : double.Parse(GetValue(11));
			}
			set {
				SetValue(11, value.ToString());
			}
		}
		
		/// <summary>
		/// 销售金额
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("销售金额")]
		public double TOTALSELL_AMOUNT
		{
			get { 
				return string.IsNullOrEmpty(GetValue(12)) ? 0 : double.Parse(GetValue(12));
			}
			set {
				SetValue(12, value.ToString());
			}
		}
		
		/// <summary>
		/// 客单数量
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("客单数量")]
		public double TICKET_COUNT
		{
			get { 
				// Parsed as double, unlike TICKETCOUNT in EndAccountReceive, which uses int.Parse.
				// A value like "3.0" is accepted here but would throw there.
				return string.IsNullOrEmpty(GetValue(13)) ? 0 : double.Parse(GetValue(13));
			}
			set {
				SetValue(13, value.ToString());
			}
		}
		
		/// <summary>
		/// 单笔详情
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("单笔详情")]
		public string TICKET_INFO
		{
			get { 
				// The widest field, 4000, returned as raw text with no decoding.
				return GetValue(14);
			}
			set {
				SetValue(14, value);
			}
		}
		
	}
	/// <summary>
	/// SocketTransfer. DataCollectionSend
	/// </summary>
	public class DataCollectionSend : SocketSend
	{
		/// <summary>
		/// Init
		/// </summary>
		public DataCollectionSend(byte[] source) : base(source, new int[]{50, 20, 8, 9})
		{
		}

		/// <summary>
		/// Init
		/// </summary>
		public DataCollectionSend() : base(new int[]{50, 20, 8, 9})
		{
		}
		
		/// <summary>
		/// MAC地址
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("MAC地址")]
		public string MACADDRESS
		{
			// The same four key fields and widths as the first four data fields of
			// DataCollectionReceive, so the reply mirrors the request's key fields.
			get { 
				return GetValue(6);
			}
			set {
				SetValue(6, value);
			}
		}
		
		/// <summary>
		/// 采集时间
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("采集时间")]
		public string DATACOLLECTION_DATE
		{
			get { 
				return GetValue(7);
			}
			set {
				SetValue(7, value);
			}
		}
		
		/// <summary>
		/// 采集类型
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("采集类型")]
		public int DATACOLLECTION_TYPE
		{
			get { 
				return string.IsNullOrEmpty(GetValue(8)) ? 0 : int.Parse(GetValue(8));
			}
			set {
				SetValue(8, value.ToString());
			}
		}
		
		/// <summary>
		/// 内码
		/// </summary>
		[System.ComponentModel.Category("数据段")]
		[System.ComponentModel.Description("内码")]
		public int DATACOLLECTION_ID
		{
			get { 
				return string.IsNullOrEmpty(GetValue(9)) ? 0 : int.Parse(GetValue(9));
			}
			set {
				SetValue(9, value.ToString());
			}
		}
		
	}
	/// <summary>
	/// 事件处理
	/// </summary>
	public class EventsCommodity
	{
		/// <summary>
		/// 获取返回值包，同时数据处理
		/// </summary>
		/// <param name='_Receive'>数据包</param>
		public static byte[] DoEvent(byte[] _Receive, int Type = 1)
		{	
			// Every failure in this method, whether thrown here or by parsing and typed handlers,
			// lands in the catch below, so callers see only reply bytes or null.
			try
			{
				// Type picks the header reader: 1 uses SocketReceive and 2 uses WeChatPushReceive.
				// Any other value skips the switch and reaches the final throw.
				switch (Type)
				{
					case 1:
					// The generic SocketReceive is built first only to check validity and read
					// ReceiveType. The same bytes are then parsed again by the typed class.
					using (SocketReceive Sr = new SocketReceive(_Receive))
					{
						if (!Sr.Valid())
						{
							throw new Exception("非法数据包!");
						}
						// Types 0, 1, 2, 3 and 6 are handled here. Types 4 and 5 belong to the
						// WeChat branch, and any other value falls through to the final throw.
						switch (Sr.ReceiveType)
						{
							case 0:
							using (EndAccountReceive _EndAccountReceive = new EndAccountReceive(_Receive))
							{
								// If the typed parse is not Valid, control breaks out instead of
								// returning and ends at the "incomplete packet" exception, giving
								// null.
								if (_EndAccountReceive.Valid())
								{
									// ResetSize is called on the request before handling. Its
									// result on the reply supplies the byte[] this method returns.
									_EndAccountReceive.ResetSize();
									// The using block still disposes the typed receive after the
									// return value has been computed.
									return DoEvent(_EndAccountReceive).ResetSize();
								}
							}
							break;
							case 1:
							using (Transfer_SellDataReceive _Transfer_SellDataReceive = new Transfer_SellDataReceive(_Receive))
							{
								if (_Transfer_SellDataReceive.Valid())
								{
									_Transfer_SellDataReceive.ResetSize();
									return DoEvent(_Transfer_SellDataReceive).ResetSize();
								}
							}
							break;
							case 2:
							using (CommoditySaleReceive _CommoditySaleReceive = new CommoditySaleReceive(_Receive))
							{
								if (_CommoditySaleReceive.Valid())
								{
									_CommoditySaleReceive.ResetSize();
									return DoEvent(_CommoditySaleReceive).ResetSize();
								}
							}
							break;
							case 3:
							using (Transfer_SaleReceive _Transfer_SaleReceive = new Transfer_SaleReceive(_Receive))
							{
								if (_Transfer_SaleReceive.Valid())
								{
									_Transfer_SaleReceive.ResetSize();
									return DoEvent(_Transfer_SaleReceive).ResetSize();
								}
							}
							break;
							case 6:
							using (DataCollectionReceive _DataCollectionReceive = new DataCollectionReceive(_Receive))
							{
								if (_DataCollectionReceive.Valid())
								{
									_DataCollectionReceive.ResetSize();
									return DoEvent(_DataCollectionReceive).ResetSize();
								}
							}
							break;
						}
					}
					break;
					case 2:
					// The WeChat branch follows the same header-check, typed-parse, reply pattern
					// with its own header class.
					using (WeChatPushReceive Wr = new WeChatPushReceive(_Receive))
					{
						if (!Wr.Valid())
						{
							throw new Exception("非法数据包!");
						}
						switch (Wr.ReceiveType)
						{
							case 4:
							using (WeChatPushDetailReceive _WeChatPushDetailReceive = new WeChatPushDetailReceive(_Receive))
							{
								if (_WeChatPushDetailReceive.Valid())
								{
									_WeChatPushDetailReceive.ResetSize();
									return DoEvent(_WeChatPushDetailReceive).ResetSize();
								}
							}
							break;
							case 5:
							using (WeChatPushSaleReceive _WeChatPushSaleReceive = new WeChatPushSaleReceive(_Receive))
							{
								if (_WeChatPushSaleReceive.Valid())
								{
									_WeChatPushSaleReceive.ResetSize();
									return DoEvent(_WeChatPushSaleReceive).ResetSize();
								}
							}
							break;
						}
					}
					break;
				}
				
				// Reached when no case returned: an unknown Type or ReceiveType, or a typed packet
				// that failed Valid.
				throw new Exception("未定义接受方法或数据包不完整!");
			}
			catch (Exception e)
			{
                // Only the exception message is logged, and the caller receives null rather than
                // an exception.
                LogHelper.WriteReceiveLog(e.Message, "", false);
				return null;
			}
		}
		
		private static void SaveRecord(EndAccountReceive receive, EndAccountSend send) {
			try
			{

			}
			catch (Exception e)
			{
				ErrorRecord(e, receive.Source);
			}
		}

		private static byte[] ReadFileStream(string path)
		{
			// FileShare.Read lets other readers open the file while it is being read.
			FileStream fileStream1 = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			byte[] buffer = new byte[fileStream1.Length];
			fileStream1.Read(buffer, 0, buffer.Length);
			fileStream1.Close();
			// The buffer is copied again through a MemoryStream into a second array of the same
			// length. The Seek rewinds that stream after the copy.
			Stream fileStream = new MemoryStream(buffer);
			byte[] result = new byte[fileStream.Length];
			fileStream.Read(result, 0, result.Length);
			fileStream.Seek(0, SeekOrigin.Begin); //复位
			return result;
		}

		private static void ErrorRecord(Exception _Exception, byte[] _Receive)
		{
			StreamWriter sw = null;
			string paramString = "";
			try
			{
				// Logging runs only when the ErrorRecord setting is "true" in any letter case. If
				// the key is missing, ToString on null throws, and the catch sends the message to
				// Trace.
				if (ConfigurationManager.AppSettings["ErrorRecord"].ToString().ToLower() == "true")
				{
					// Parses the raw bytes again only to learn whether the packet is valid. An
					// invalid packet sets paramString.
					using (SocketReceive Sr = new SocketReceive(_Receive))
					{
						if (!Sr.Valid())
						{
							paramString = "非法数据包!";
						}
					}
					paramString = paramString ?? "";
					string logpath = ConfigurationManager.AppSettings["ErrorLog"].ToString();
					// One log file per day, named by the eight-digit year-month-day in the
					// invariant culture plus ".txt", under the ErrorLog directory, which is
					// created when missing.
					string logName = DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo) + ".txt";
					if (!Directory.Exists(logpath))
					{
						Directory.CreateDirectory(logpath);
					}
					FileInfo fi = new FileInfo(logpath + "/" + logName);
					// Opens in append mode with Encoding.Default, so each error adds a new block
					// to the day's file.
					sw = new StreamWriter(fi.FullName, true, Encoding.Default);
					sw.WriteLine("--------ERROR_START------");
					sw.WriteLine(DateTime.Now.ToString());
					sw.WriteLine("-------------------------");
					sw.WriteLine("Message:" + _Exception.Message.ToString());
					// An exception that was never thrown has a null StackTrace, so ToString throws
					// here. The catch then traces that message and the finally closes the partly
					// written file.
					sw.WriteLine("StackTrace:" + _Exception.StackTrace.ToString());
					sw.WriteLine("Source:" + _Exception.Source.ToString());
					sw.WriteLine("TargetSite:" + _Exception.TargetSite.ToString());
					sw.WriteLine("---------------------------ERROR_END-------------------------------------------");
					sw.WriteLine("--------------------------------------------------------------------------------------");
				}

			}
			catch (Exception e)
			{
				Trace.Write(e.Message.ToString());
			}
			finally
			{
				// Closing in finally releases the file handle even when a write fails.
				if (sw != null)
				{
					sw.Close();
				}
			}
		}


		/// <summary>
		/// 类型赋值
		/// </summary>
		public static void Assignment<O, T>(O o, T t, params string[] fieles)
		{
			// Uses the static types O and T, not the runtime types, so properties that exist only
			// on a derived runtime type of o or t are ignored.
			Type Ttype = typeof(T);
			Type Otype = typeof(O);
			PropertyInfo[] Tpropertys = Ttype.GetProperties();
			PropertyInfo[] Opropertys = Otype.GetProperties();
			for (int i = 0; i < Opropertys.Length; i++)
			{
				//判断是否不赋值字段
				if (!fieles.Contains(Opropertys[i].Name))
				{
					// For each public property of O not named in fieles, searches T for a property
					// with the same name.
					for (int j = 0; j < Tpropertys.Length; j++)
					{
						if (Opropertys[i].Name == Tpropertys[j].Name)
						{
							// Types are compared by their full names, so int and int? count as
							// different and go to the conversion switch below.
							string OType = Opropertys[i].PropertyType.ToString();
							string TType = Tpropertys[j].PropertyType.ToString();
							if (OType == TType)
							{
								// Identical types are copied directly. A target property without a
								// setter makes SetValue throw.
								Tpropertys[j].SetValue(t, Opropertys[i].GetValue(o, null), null);
								break;
							}
							else
							{
								// Only conversions among Nullable Int16, Int32 and Int64 are
								// handled. Any other type mismatch leaves the target property
								// unchanged.
								switch (Tpropertys[j].PropertyType.ToString())
								{
									case "System.Nullable`1[System.Int32]":
										// Long to int goes through Convert.ToInt32, which throws
										// OverflowException outside the Int32 range. For example,
										// 5000000000 fails, while 42 becomes 42.
										if (IsType(Opropertys[i].PropertyType, "System.Nullable`1[System.Int64]"))
										{
											// A null source value leaves the target unchanged
											// rather than clearing it.
											if (Opropertys[i].GetValue(o, null) != null)
											{
												Tpropertys[j].SetValue(t, Convert.ToInt32(Opropertys[i].GetValue(o, null)), null);
											}
											break;
										}
										if (IsType(Opropertys[i].PropertyType, "System.Nullable`1[System.Int16]"))
										{
											if (Opropertys[i].GetValue(o, null) != null)
											{
												// A short source always fits in an int, so the
												// conversion goes through its text form.
												Tpropertys[j].SetValue(t, int.Parse(Opropertys[i].GetValue(o, null).ToString()), null);
											}
										}
										break;
									case "System.Nullable`1[System.Int64]":
										if (IsType(Opropertys[i].PropertyType, "System.Nullable`1[System.Int32]"))
										{
											if (Opropertys[i].GetValue(o, null) != null)
											{
												Tpropertys[j].SetValue(t, Convert.ToInt64(Opropertys[i].GetValue(o, null)), null);
											}
											break;
										}
										if (IsType(Opropertys[i].PropertyType, "System.Nullable`1[System.Int16]"))
										{
											if (Opropertys[i].GetValue(o, null) != null)
											{
												Tpropertys[j].SetValue(t, Convert.ToInt64(Opropertys[i].GetValue(o, null)), null);
											}
										}
										break;
									case "System.Nullable`1[System.Int16]":
										if (IsType(Opropertys[i].PropertyType, "System.Nullable`1[System.Int32]"))
										{
											if (Opropertys[i].GetValue(o, null) != null)
											{
												// An int to short conversion through short.Parse
												// throws OverflowException for values outside -32768
												// to 32767.
												Tpropertys[j].SetValue(t, short.Parse(Opropertys[i].GetValue(o, null).ToString()), null);
											}
											break;
										}
										if (IsType(Opropertys[i].PropertyType, "System.Nullable`1[System.Int64]"))
										{
											if (Opropertys[i].GetValue(o, null) != null)
											{
												Tpropertys[j].SetValue(t, Convert.ToInt16(Opropertys[i].GetValue(o, null)), null);
											}
										}
										break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 将对象转换为其他类型的对象
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="objValue"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static T Parse<T>(object objValue, T defaultValue)
		{
			// Starts from defaultValue, which is returned for null, DBNull or a failed cast.
			T result = defaultValue;

			if (objValue != null && objValue != DBNull.Value)
			{
				try
				{
					// A direct cast of a boxed value needs the exact type, so
					// Parse<long>((object)5, -1) fails the cast and returns -1.
					result = (T)objValue;
				}
				catch
				{
					result = defaultValue;
				}
			}
			return result;
		}

		/// <summary>
		/// 判断这个类型是否是这个类型
		/// </summary>
		/// <param name="type">另一个类型</param>
		/// <param name="typeName">类型名字</param>
		/// <returns></returns>
		public static bool IsType(Type type, string typeName)
		{
			// Compares the type name, then walks base types up to System.Object. For example,
			// IsType(typeof(int?), "System.Nullable`1[System.Int64]") checks Nullable Int32, then
			// System.ValueType, then stops at System.Object and returns false.
			if (type.ToString() == typeName)
				return true;
			else if (type.ToString() == "System.Object")
				return false;
			else
				return IsType(type.BaseType, typeName);
		}


		/// <summary>
		/// The reply copies ReceiveType, the header codes, TRANSFER_ID, FLAG and the two dates. The
		/// counts, amounts and person code stay on the request side.
		/// </summary>
		private static EndAccountSend DoEvent(EndAccountReceive _EndAccountReceive)
		{
			return new EndAccountSend()
			{ReceiveType = _EndAccountReceive.ReceiveType, SERVERPARTCODE = _EndAccountReceive.SERVERPARTCODE, SHOPCODE = _EndAccountReceive.SHOPCODE, MACHINECODE = _EndAccountReceive.MACHINECODE, ENDACCOUNT_DATE = _EndAccountReceive.ENDACCOUNT_DATE, ENDACCOUNT_STARTDATE = _EndAccountReceive.ENDACCOUNT_STARTDATE, TRANSFER_ID = _EndAccountReceive.TRANSFER_ID, FLAG = _EndAccountReceive.FLAG, };
		}

		/// <summary>
		/// Builds a SellDataSend from the header codes, the date, TICKETCODE, TRANSFER_ID and
		/// LINENUM of the request.
		/// </summary>
		private static SellDataSend DoEvent(SellDataReceive _SellDataReceive)
		{
			return new SellDataSend()
			{ReceiveType = _SellDataReceive.ReceiveType, SERVERPARTCODE = _SellDataReceive.SERVERPARTCODE, SHOPCODE = _SellDataReceive.SHOPCODE, MACHINECODE = _SellDataReceive.MACHINECODE, SELLDATA_DATE = _SellDataReceive.SELLDATA_DATE, TICKETCODE = _SellDataReceive.TICKETCODE, TRANSFER_ID = _SellDataReceive.TRANSFER_ID, LINENUM = _SellDataReceive.LINENUM, };
		}

		/// <summary>
		/// Same copy as the SellData overload minus LINENUM.
		/// </summary>
		private static Transfer_SellDataSend DoEvent(Transfer_SellDataReceive _Transfer_SellDataReceive)
		{
			return new Transfer_SellDataSend()
			{ReceiveType = _Transfer_SellDataReceive.ReceiveType, SERVERPARTCODE = _Transfer_SellDataReceive.SERVERPARTCODE, SHOPCODE = _Transfer_SellDataReceive.SHOPCODE, MACHINECODE = _Transfer_SellDataReceive.MACHINECODE, SELLDATA_DATE = _Transfer_SellDataReceive.SELLDATA_DATE, TICKETCODE = _Transfer_SellDataReceive.TICKETCODE, TRANSFER_ID = _Transfer_SellDataReceive.TRANSFER_ID, };
		}

		/// <summary>
		/// Copies the header codes, the STARTDATE to ENDDATE range and TRANSFER_ID, but no
		/// MACHINECODE.
		/// </summary>
		private static CommoditySaleSend DoEvent(CommoditySaleReceive _CommoditySaleReceive)
		{
			return new CommoditySaleSend()
			{ReceiveType = _CommoditySaleReceive.ReceiveType, SERVERPARTCODE = _CommoditySaleReceive.SERVERPARTCODE, SHOPCODE = _CommoditySaleReceive.SHOPCODE, STARTDATE = _CommoditySaleReceive.STARTDATE, ENDDATE = _CommoditySaleReceive.ENDDATE, TRANSFER_ID = _CommoditySaleReceive.TRANSFER_ID, };
		}

		private static Transfer_SaleSend DoEvent(Transfer_SaleReceive _Transfer_SaleReceive)
		{
			return new Transfer_SaleSend()
			{ReceiveType = _Transfer_SaleReceive.ReceiveType, SERVERPARTCODE = _Transfer_SaleReceive.SERVERPARTCODE, SHOPCODE = _Transfer_SaleReceive.SHOPCODE, STARTDATE = _Transfer_SaleReceive.STARTDATE, ENDDATE = _Transfer_SaleReceive.ENDDATE, TRANSFER_ID = _Transfer_SaleReceive.TRANSFER_ID, };
		}

		/// <summary>
		/// The WeChat replies copy GROUP_TYPE and PROVINCE_CODE instead of the shop header codes,
		/// plus the request's IDs, user and date.
		/// </summary>
		private static WeChatPushDetailSend DoEvent(WeChatPushDetailReceive _WeChatPushDetailReceive)
		{
			return new WeChatPushDetailSend()
			{ReceiveType = _WeChatPushDetailReceive.ReceiveType, GROUP_TYPE = _WeChatPushDetailReceive.GROUP_TYPE, PROVINCE_CODE = _WeChatPushDetailReceive.PROVINCE_CODE,  WECHATPUSHDETAIL_ID = _WeChatPushDetailReceive.WECHATPUSHDETAIL_ID, RTWECHATPUSH_ID = _WeChatPushDetailReceive.RTWECHATPUSH_ID, DIRECTION_IDS = _WeChatPushDetailReceive.DIRECTION_IDS, USER_NAME = _WeChatPushDetailReceive.USER_NAME, STATISTICS_DATE = _WeChatPushDetailReceive.STATISTICS_DATE, };
		}

		private static WeChatPushSaleSend DoEvent(WeChatPushSaleReceive _WeChatPushSaleReceive)
		{
			return new WeChatPushSaleSend()
			{ReceiveType = _WeChatPushSaleReceive.ReceiveType, GROUP_TYPE = _WeChatPushSaleReceive.GROUP_TYPE, PROVINCE_CODE = _WeChatPushSaleReceive.PROVINCE_CODE, WECHATPUSHSALES_ID = _WeChatPushSaleReceive.WECHATPUSHSALES_ID, WECHATPUSHDETAIL_ID = _WeChatPushSaleReceive.WECHATPUSHDETAIL_ID, DATA_TYPE = _WeChatPushSaleReceive.DATA_TYPE, };
		}

		/// <summary>
		/// Copies the header and all four key fields, which are exactly the fields
		/// DataCollectionSend defines. The totals, machine name and TICKET_INFO are not copied.
		/// </summary>
		private static DataCollectionSend DoEvent(DataCollectionReceive _DataCollectionReceive)
		{
			return new DataCollectionSend()
			{ReceiveType = _DataCollectionReceive.ReceiveType, SERVERPARTCODE = _DataCollectionReceive.SERVERPARTCODE, SHOPCODE = _DataCollectionReceive.SHOPCODE, MACHINECODE = _DataCollectionReceive.MACHINECODE, MACADDRESS = _DataCollectionReceive.MACADDRESS, DATACOLLECTION_DATE = _DataCollectionReceive.DATACOLLECTION_DATE, DATACOLLECTION_TYPE = _DataCollectionReceive.DATACOLLECTION_TYPE, DATACOLLECTION_ID = _DataCollectionReceive.DATACOLLECTION_ID, TRANSFER_ID = _DataCollectionReceive.TRANSFER_ID, };
		}
		
	}
}
