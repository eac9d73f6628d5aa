/*
 * Receive-side message carrying a start date, an end date and fifteen string groups, each property
 * a direct pass-through to one indexed slot of the SocketReceive base. Indices 6 and 7 hold the
 * dates and 8 to 22 the groups, seventeen slots matching the seventeen entries of the list passed
 * to the base. No property converts its value, so callers get the text exactly as GetValue returns
 * it. Both constructors supply the same list, one reading existing bytes and one starting empty.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class Transfer_SaleReceive : SocketReceive
    {
        /// <summary>
        /// Keep this list identical to the parameterless constructor's: two entries followed by
        /// fifteen equal ones, matching in count the two dates and fifteen groups.
        /// </summary>
        public Transfer_SaleReceive(byte[] source)
            : base(source, new[] { 20, 20, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000 })
        {
        }

        public Transfer_SaleReceive()
            : base(new[] { 20, 20, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000, 4000 })
        {
        }

        #region 数据段

        /// <summary>
        /// 开始时间
        /// </summary>
        [Category("数据段")]
        [Description("开始时间")]
        public string STARTDATE
        {
            // Transfer_SaleSend stores its dates at the same indices 6 and 7 and starts its list
            // with the same two entries, so the two classes agree on where the dates sit.
            get { return GetValue(6); }
            set { SetValue(6, value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>  
        [Category("数据段")]
        [Description("结束时间")]
        public string ENDDATE
        {
            get { return GetValue(7); }
            set { SetValue(7, value); }
        }

        /// <summary>
        /// 第一组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第一组数据")]
        public string TRANSFER_FIRSTDATAS
        {
            // Group n sits at index 7 + n, so the first is at 8 and the eighth at 15.
            get { return GetValue(8); }
            set { SetValue(8, value); }
        }

        /// <summary>
        /// 第二组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第二组数据")]
        public string TRANSFER_SECONDDATAS
        {
            get { return GetValue(9); }
            set { SetValue(9, value); }
        }

        /// <summary>
        /// 第三组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第三组数据")]
        public string TRANSFER_THIRDDATAS
        {
            get { return GetValue(10); }
            set { SetValue(10, value); }
        }

        /// <summary>
        /// 第四组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第四组数据")]
        public string TRANSFER_FORTHDATAS
        {
            get { return GetValue(11); }
            set { SetValue(11, value); }
        }

        /// <summary>
        /// 第五组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第五组数据")]
        public string TRANSFER_FIFTHDATAS
        {
            get { return GetValue(12); }
            set { SetValue(12, value); }
        }

        /// <summary>
        /// 第六组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第六组数据")]
        public string TRANSFER_SIXTHDATAS
        {
            get { return GetValue(13); }
            set { SetValue(13, value); }
        }

        /// <summary>
        /// 第七组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第七组数据")]
        public string TRANSFER_SEVENTHDATAS
        {
            get { return GetValue(14); }
            set { SetValue(14, value); }
        }

        /// <summary>
        /// 第八组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第八组数据")]
        public string TRANSFER_EIGHTHDATAS
        {
            get { return GetValue(15); }
            set { SetValue(15, value); }
        }


        /// <summary>
        /// 第九组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第九组数据")]
        public string TRANSFER_NINTHTDATAS
        {
            // The ninth group follows the same rule: 7 + 9 gives index 16.
            get { return GetValue(16); }
            set { SetValue(16, value); }
        }

        /// <summary>
        /// 第十组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第十组数据")]
        public string TRANSFER_TENTHDATAS
        {
            get { return GetValue(17); }
            set { SetValue(17, value); }
        }

        /// <summary>
        /// 十一组数据
        /// </summary>  
        [Category("数据段")]
        [Description("十一组数据")]
        public string TRANSFER_ELEVENTHDATAS
        {
            get { return GetValue(18); }
            set { SetValue(18, value); }
        }

        /// <summary>
        /// 十二组数据
        /// </summary>  
        [Category("数据段")]
        [Description("十二组数据")]
        public string TRANSFER_TWELFTHDATAS
        {
            get { return GetValue(19); }
            set { SetValue(19, value); }
        }

        /// <summary>
        /// 十三组数据
        /// </summary>  
        [Category("数据段")]
        [Description("十三组数据")]
        public string TRANSFER_THIRTEENTHDATAS
        {
            get { return GetValue(20); }
            set { SetValue(20, value); }
        }

        /// <summary>
        /// 十四组数据
        /// </summary>  
        [Category("数据段")]
        [Description("十四组数据")]
        public string TRANSFER_FOURTEENTHDATAS
        {
            get { return GetValue(21); }
            set { SetValue(21, value); }
        }

        /// <summary>
        /// 十五组数据
        /// </summary>  
        [Category("数据段")]
        [Description("十五组数据")]
        public string TRANSFER_FIFTEENTHDATAS
        {
            // The fifteenth group uses index 22, the last of the seventeen slots.
            get { return GetValue(22); }
            set { SetValue(22, value); }
        }
        #endregion
    }
}
