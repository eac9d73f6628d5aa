/*
 * Treats a byte array as consecutive fixed-width text fields whose widths are given in order by
 * the phases array, each field's offset being the sum of the widths before it. Instance GetValue
 * and SetValue pass the held buffer, encoding and widths to static versions that decode or encode
 * one field in place. RebuildSource turns embedded zero bytes into spaces so that Length, which
 * counts nonzero bytes, gives the content length without trailing zero padding.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class Socket : IDisposable
    {
        private const byte _Space = (byte)' ';
        private const bool _Align = true;

        private int[] _Phases = new int[0];
        private Encoding _Encoding = null;
        private byte[] _Source = new byte[0];

        /// <summary>
        /// Splits a buffer into consecutive pieces of the given widths, e.g. widths 2 and 3 over 5
        /// bytes give bytes 0–1 and 2–4; a buffer shorter than the widths' sum makes indexing
        /// throw.
        /// </summary>
        public static byte[][] Disperse(byte[] buffer, params int[] phases)
        {
            var result = new byte[phases.Length][];

            var idx = 0;
            for (var k = 0; k < phases.Length; k++)
            {
                result[k] = new byte[phases[k]];
                for (var l = 0; l < phases[k]; l++)
                {
                    result[k][l] = buffer[idx + l];
                }

                idx += phases[k];
            }

            return result;
        }

        /// <summary>
        /// Inverse of Disperse: copies the first phases[k] bytes of each piece back-to-back into
        /// one array sized to the widths' sum.
        /// </summary>
        public static byte[] Aggregate(byte[][] buffer, params int[] phases)
        {
            var result = new byte[phases.Sum()];

            var idx = 0;
            for (var k = 0; k < phases.Length; k++)
            {
                for (var l = 0; l < phases[k]; l++)
                {
                    result[idx + l] = buffer[k][l];
                }

                idx += phases[k];
            }

            return result;
        }

        [Browsable(false)]
        public int[] Phases
        {
            get { return _Phases; }
        }

        [Browsable(false)]
        public Encoding Encoding
        {
            get { return _Encoding; }
        }

        [Browsable(false)]
        public byte[] Source
        {
            get { return _Source; }
        }

        protected Socket(byte[] source, Encoding encoding, params int[] phases)
        {
            _Encoding = encoding;
            _Phases = phases;
            _Source = source;
        }

        /// <summary>
        /// 数据有效性判定
        /// </summary>
        public virtual bool Valid()
        {

            // Any zero or negative width makes the layout invalid.
            if (_Phases.Where(p => p <= 0).Count() > 0) return false;

            return true;
        }

        protected void SetValue(int index, string value)
        {
            SetValue(_Encoding, _Source, _Phases, index, value);
        }
        /// <summary>
        /// 设置当前段值
        /// </summary>
        public static void SetValue(Encoding encoding, byte[] source, int[] phases, int index, string value)
        {
            try
            {
                var length = phases[index];
                // The offset is the sum of earlier widths: with widths 6, 10, 6, index 2 starts at
                // byte 16.
                var position = phases.Take(index).Sum();

                var array = value == null ? new byte[0] : encoding.GetBytes(value);

                for (int k = position; k < position + length; k++)
                {
                    if (k - position < array.Length)
                    {
                        source[k] = array[k - position];
                    }
                    else
                    {
                        // Shorter text is padded with spaces, but a null or empty value leaves the
                        // whole field as zero bytes, which GetValue reads as blank and Length does
                        // not count.
                        source[k] = (array.Length == 0) ? (byte)0 : _Space;
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure, such as an index past the widths or a buffer shorter than the
                // field's end, is rethrown as a plain Exception carrying the original's text.
                throw new Exception("SetValue Error!" + ex.ToString());
            }
        }

        protected string GetValue(int index)
        {
            return GetValue(_Encoding, _Source, _Phases, index);
        }
        /// <summary>
        /// 获取当前段值
        /// </summary>
        public static string GetValue(Encoding encoding, byte[] source, int[] phases, int index)
        {
            try
            {
                var length = phases[index];
                var position = phases.Take(index).Sum();

                var buffer = new byte[length];
                for (var k = position; k < position + length; k++)
                {
                    buffer[k - position] = source[k];
                }

                // Removing zero bytes and trimming means both zero padding and space padding read
                // back as an empty or unpadded string.
                return encoding.GetString(buffer).Replace("\0", "").Trim();
            }
            catch (Exception ex)
            {
                throw new Exception("GetValue Error!" + ex.ToString());
            }
        }

        /// <summary>
        /// 整理数据缓冲区
        /// </summary>
        protected void RebuildSource()
        {
            // Walks from the end: trailing zero bytes stay zero, and once a nonzero byte is seen
            // every earlier zero becomes a space, e.g. 'A',0,'B',0,0 becomes 'A',' ','B',0,0.
            var nullFlg = _Align;
            for (int k = 0; k < _Source.Length; k++)
            {
                if (nullFlg && _Source[_Source.Length - k - 1] == 0)
                {
                    continue;
                }
                else
                {
                    nullFlg = false;

                    if (_Source[_Source.Length - k - 1] == 0)
                        _Source[_Source.Length - k - 1] = _Space;
                }
            }
        }

        /// <summary>
        /// 扩容数据缓冲区
        /// </summary>
        protected void ExtendSource()
        {
            // Grows the buffer to the widths' sum, keeping existing bytes and zero-filling the
            // rest; a buffer already long enough is left as is.
            if (_Phases.Sum() > _Source.Length)
            {
                var buffer = new byte[_Phases.Sum()];
                for (var k = 0; k < buffer.Length; k++)
                {
                    if (k < _Source.Length)
                    {
                        buffer[k] = _Source[k];
                    }
                    else
                    {
                        buffer[k] = 0;
                    }
                }

                _Source = buffer;
            }
        }

        public static int Length(byte[] source)
        {
            // Counts nonzero bytes anywhere, not the position of the last one; after RebuildSource
            // only trailing zeros remain, so the two agree.
            return source.Where(b => b != 0).Count();
        }

        public void Dispose()
        {
            _Source = null;
            _Phases = null;
            _Encoding = null;
        }
    }
}
