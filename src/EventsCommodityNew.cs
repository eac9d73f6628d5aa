/*
 * Turns a received binary payload into a reply payload. DoEvent(byte[]) deserializes the bytes
 * with BinaryFormatter, which StringArrayBinder limits to string arrays and strings. It passes the
 * string array to the private DoEvent(string[]) and serializes the reply array back to bytes. The
 * integer in fields[0] chooses the reply: most codes build a shorter array that echoes the code
 * and copies a few request positions, code 99 and unlisted codes return the request itself, and
 * code 100 overwrites two slots in place. Failures are logged through LogHelper.WriteReceiveLog.
 * Assignment_Test and IsType separately fill a typed object's properties from a string array by
 * reflection.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;
using System.Data.Common;


namespace SocketTransfer.SDK
{
    public class EventsCommodityNew
    {
        /// <summary>
        /// 处理方法：Byte数组数据返回Byte
        /// </summary>
        /// <param name="_Receive"></param>
        public static byte[] DoEvent(byte[] _Receive, int Type = 1)
        {
            try
            {
                // Only Type 1, a serialized string array, is handled; any other value is logged
                // and answered with null.
                if (Type == 1)
                {
                    //反序列化
                    string[] fields =(string[])BytesToObject(_Receive);
                    // A null result or an empty array is rejected before dispatch, because
                    // DoEvent(string[]) reads fields[0] unconditionally.
                    if (fields == null || fields.Length==0)
                    {
                        LogHelper.WriteReceiveLog("非法数据包!", "", false);
                        return null;
                    }
                    else
                    {
                        // The reply array from the string overload goes back through
                        // ObjectToBytes, so the caller receives the same BinaryFormatter format it
                        // sent.
                        return ObjectToBytes(DoEvent(fields));
                    }
                }
                else
                {
                    LogHelper.WriteReceiveLog("未定义接受方法或数据包不完整!", "", false); 
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a SerializationException from StringArrayBinder for a
                // non-string payload, is logged and turned into a null reply; messages about an
                // invalid binary stream are dropped by LogHelper.FilterContent, so such packets
                // leave no log line.
                LogHelper.WriteReceiveLog("DoEvent(byte):" + ex.Message, "", false); 
                return null;
            }
        }

        /// <summary>
        /// 处理方法：String数组数据返回String数组
        /// </summary>
        /// <param name="fields"></param>
        private static  string[] DoEvent(string[] fields)
        {
            string[] _Send = null;
            try
            {
                // fields[0] must parse as an int; a non-numeric code throws here before _Send is
                // assigned, so the method returns null. Fixed indices below assume a long enough
                // request, e.g. code 4 needs at least 42 elements because it reads index 41.
                switch (int.Parse(fields[0]))
                {
                    // Each case echoes the code in slot 0 and copies selected request positions
                    // into a new array whose length depends on the code.
                    case 0:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[21]; _Send[2] = fields[4];
                        break;
                    case 1:
                        _Send = new string[4];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[2]; _Send[3] = fields[17];
                        break;
                    case 2:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[30]; _Send[2] = fields[2];
                        break;
                    case 3:
                        _Send = new string[4];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[2]; _Send[3] = fields[3];
                        break;
                    case 4:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[41];
                        break;
                    case 5:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[15];
                        break;
                    // Codes 7, 8, 10, 11 and 12 count from the end of the request, so they accept
                    // variable-length requests; e.g. code 10 with 20 fields replies with
                    // fields[0], fields[16], fields[18] and fields[19].
                    case 7:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[fields.Length - 2]; _Send[2] = fields[5];
                        break;
                    case 8:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[fields.Length - 3]; _Send[2] = fields[3];
                        break;
                    case 9:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[8];
                        break;
                    case 10:
                        _Send = new string[4];
                        _Send[0] = fields[0]; _Send[1] = fields[fields.Length - 4]; _Send[2] = fields[fields.Length - 2]; _Send[3] = fields[fields.Length-1];
                        break;
                    case 11:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[fields.Length - 3]; _Send[2] = fields[fields.Length - 1];
                        break;
                    case 12:
                        _Send = new string[4];
                        _Send[0] = fields[0]; _Send[1] = fields[fields.Length - 4]; _Send[2] = fields[fields.Length - 2]; _Send[3] = fields[fields.Length - 1];
                        break;
                    case 20:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[24]; _Send[2] = fields[3];
                        break;
                    case 21:
                        _Send = new string[3];
                        _Send[0] = fields[0]; _Send[1] = fields[25]; _Send[2] = fields[3];
                        break;
                    case 23:
                        _Send = new string[4];
                        _Send[0] = fields[0]; _Send[1] = fields[4]; _Send[2] = fields[2]; _Send[3] = fields[19];
                        break;
                    case 24:
                        _Send = new string[2];
                        _Send[0] = fields[0]; _Send[1] = fields[1];
                        break;
                    // Code 25 copies indices 0 to 6 in order and then 8, skipping 7.
                    case 25:
                        _Send = new string[8];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[2]; _Send[3] = fields[3];
                        _Send[4] = fields[4]; _Send[5] = fields[5]; _Send[6] = fields[6]; _Send[7] = fields[8];
                        break;
                    // Code 26 reorders: reply slots 2 and 3 take request indices 7 and 8, and
                    // slots 4 to 7 take 2, 3, 4 and 6, skipping 5.
                    case 26:
                        _Send = new string[8];
                        _Send[0] = fields[0]; _Send[1] = fields[1]; _Send[2] = fields[7]; _Send[3] = fields[8];
                        _Send[4] = fields[2]; _Send[5] = fields[3]; _Send[6] = fields[4]; _Send[7] = fields[6];
                        break;
                    // Returns the very same array instance, so the reply is the request unchanged.
                    case 99:
                        _Send = fields;//原样返回收到的数组
                        break;
                    // _Send aliases fields here, so the two assignments below modify the request
                    // array itself; it needs at least three elements, and the time text uses the
                    // current culture's format.
                    case 100:
                        _Send =fields;//测试方法支持修改哦
                        _Send[1] = "Recieve";
                        _Send[2]=DateTime.Now.ToString();
                        break;
                    // Unlisted codes such as 6, 13 to 19 and 22 fall through to an echo of the
                    // request.
                    default:
                        _Send = fields;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; if an index was past the end, _Send is returned
                // as left, already allocated with only the slots before the failing one filled.
                LogHelper.WriteReceiveLog("DoEvent(string):"+ex.Message,"",false);	
            }
            return _Send;
        }


               //Object转成字节数据    
       public static Byte[] ObjectToBytes(Object obj)    
           {    
               using (MemoryStream stream = new MemoryStream())    
               {    
                  // No binder is set when serializing, so the string-only restriction applies only
                  // in BytesToObject.
                  IFormatter formatter = new BinaryFormatter();    
                   formatter.Serialize(stream, obj);    
                   return stream.GetBuffer();    
               }    
         
         }


        //字节数据转成Object   
        public static Object BytesToObject(byte[] Bytes)   
        {    
           using (MemoryStream stream = new MemoryStream(Bytes))    
           {    
              IFormatter formatter = new BinaryFormatter();    
               // With the binder installed, every type name in the stream passes through
               // StringArrayBinder, so a payload naming any type other than string[] or string
               // aborts with SerializationException.
               formatter.Binder = new StringArrayBinder();
               return formatter.Deserialize(stream);    
           }    
       }

        //数据包只传字符串数组：其它类型不予创建
        private sealed class StringArrayBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared and assemblyName is ignored; Type.GetType
                // resolves both accepted names without an assembly qualifier.
                if (typeName == typeof(string[]).FullName || typeName == typeof(string).FullName)
                {
                    return Type.GetType(typeName);
                }
                throw new SerializationException("非法数据类型:" + typeName);
            }
        }

        /// <summary>
        /// 赋值:泛型单个对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fieles">1.数组索引第0项，请在本方法switch中设置表名</param>
        public static void Assignment_Test<T>(T t, params string[] fieles)
        {
            // Fills the public properties of t by position: fieles[0] is a table name and fieles[i
            // + 1] feeds property i. Example: a type with 3 properties needs exactly 4 strings,
            // otherwise the length check below fails and an exception is thrown.
            Type dataType = typeof(T);
            PropertyInfo[] pro = dataType.GetProperties();
            if (fieles != null && fieles.Length > 0 && pro.Length + 1 == fieles.Length)
            {
                bool IsTableName = false;
                #region 设置表名
                // Only the table name "SERVERPART" is accepted; any other name, or null, leaves
                // IsTableName false and throws below.
                if (fieles[0] != null) switch (fieles[0])
                    {
                        case "SERVERPART":
                            IsTableName = true;
                            break;
                        default:
                            break;
                    }
                #endregion
                if (IsTableName)
                {
                    for (int i = 0; i < pro.Length; i++)
                    {
                        // Branches test exact names for String, Boolean, Int32, Double and
                        // Nullable<DateTime>; a property of any other type throws.
                        if (IsType(pro[i].PropertyType, "System.String"))
                        {
                            pro[i].SetValue(t, fieles[i + 1], null);
                        }
                        else if (IsType(pro[i].PropertyType, "System.Boolean"))
                        {
                            // An empty string gets no default here; bool.Parse throws on it.
                            pro[i].SetValue(t, bool.Parse(fieles[i + 1]), null);
                        }
                        else if (IsType(pro[i].PropertyType, "System.Int32"))
                        {
                            // An empty string maps to 0; any other text must parse as an int, so
                            // "12" works but " " throws.
                            if (fieles[i + 1] != "")
                                pro[i].SetValue(t, int.Parse(fieles[i + 1]), null);
                            else pro[i].SetValue(t, 0, null);
                        }

                        else if (IsType(pro[i].PropertyType, "System.Double"))
                        {
                            if (fieles[i + 1] != "")
                                pro[i].SetValue(t, double.Parse(fieles[i + 1]), null);
                            else pro[i].SetValue(t, 0, null);
                        }
                        //datetimes对象可空
                        else if (IsType(pro[i].PropertyType, "System.Nullable`1[System.DateTime]"))
                        {
                            // An empty string sets the property to null instead of failing.
                            if (fieles[i + 1] != "")
                            {
                                try
                                {
                                    // The text must match yyyy-MM-dd HH:mm:ss exactly, with a
                                    // 24-hour hour; any mismatch is replaced by an exception that
                                    // only names the expected format.
                                    pro[i].SetValue(t, DateTime.ParseExact(fieles[i + 1], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture), null);
                                }
                                catch
                                {
                                    throw new Exception("请检查您的是 时间类型是否为：yyyy-MM-dd HH:mm:ss");
                                }
                            }
                            else pro[i].SetValue(t, null, null);
                        }
                        else
                        {
                            throw new Exception("泛型中存在不支持的数据类型");
                        }
                    }
                }
                else
                {
                    throw new Exception("数组索引第0项，请在本方法switch中设置表名");
                }
            }
            else
            {
                throw new Exception("数组索引异常，请检查数组是否包含表名和泛型实体属性索引");
            }
        }

        /// <summary>
        /// Walks from type up through BaseType until a ToString() name matches or System.Object is
        /// reached; e.g. for Int32 tested against "System.Double" it checks System.Int32, then
        /// System.ValueType, then stops at System.Object and returns false.
        /// </summary>
        public static bool IsType(Type type, string typeName)
        {
            if (type.ToString() == typeName) return true;
            if (type.ToString() == "System.Object") return false;
            return IsType(type.BaseType, typeName);
        }
    }

}
