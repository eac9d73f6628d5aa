/*
 * Supplies the text encoding for every field: an app setting keyed by this type's full name plus
 * ".Encoding" names it, and GBK is used when that setting is absent or empty.
 */
using System.Text;
using System.Configuration;

namespace SocketTransfer.SDK
{
    public class SocketBase : Socket
    {
        public static Encoding GetEncoding()
        {
            var cp = ConfigurationManager.AppSettings.Get(typeof(SocketBase).FullName+".Encoding");
            if (!string.IsNullOrEmpty(cp) && Encoding.GetEncoding(cp) != null)
            {
                return Encoding.GetEncoding(cp);
            }

            return Encoding.GetEncoding("GBK");
        }

        protected SocketBase(byte[] source, params int[] phases)
            : base(source, GetEncoding(), phases)
        {

        }

        public override bool Valid()
        {
            if (!base.Valid() || this.Phases.Length < 2 && this.Phases[1] != 2)
                return false;

            return true;
        }
    }
}
