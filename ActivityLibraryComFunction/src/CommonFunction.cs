/*
 * Static helpers for the application: path and number helpers that pass straight through to
 * CommonClassLib.CommonFunction or ActivityLibraryComFunction.Function, an in-place INI writer,
 * two message packers, and a parser that splits an @-joined list message into NetParent records.
 * IniReadValue and IniWriteValue use the same file encoding (Encoding.Default) and the same
 * case-insensitive, trimmed section and key matching, so a value written by one is found by the
 * other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommonClassLib;

namespace CommonFunction
{
    /// <summary>
    /// 公共方法：配置文件读写、报文打包、列表报文解析
    /// </summary>
    public class CommonFunction
    {
        #region 路径
        /// <summary>
        /// 程序当前目录(不带结尾的\)
        /// </summary>
        public static string getCurrentDir()
        {
            return CommonClassLib.CommonFunction.getCurrentDir();
        }

        /// <summary>
        /// 个人目录下的文件不存在时改读程序config目录下同名的默认文件
        /// </summary>
        public static string ConfirmFileAndModify(string fileName)
        {
            return CommonClassLib.CommonFunction.ConfirmFileAndModify(fileName);
        }
        #endregion

        #region INI文件读写
        /// <summary>
        /// 读取INI文件：节和键不分大小写，值去掉前后空格；文件、节或键不存在时返回""
        /// </summary>
        public static string IniReadValue(string section, string key, string filePath)
        {
            return ActivityLibraryComFunction.Function.readValueFromIni(filePath, section, key);
        }

        /// <summary>
        /// 写INI文件：键存在时改值，不存在时加到节末尾，节不存在时在文件末尾新建节
        /// </summary>
        public static void IniWriteValue(string section, string key, string value, string filePath)
        {
            // The file is loaded whole and rewritten whole; a missing file starts as an empty
            // list, so the first write creates it.
            List<string> lines = new List<string>();
            if (File.Exists(filePath))
            {
                lines.AddRange(File.ReadAllLines(filePath, Encoding.Default));
            }
            // sectionIndex stays -1 until the wanted header is found; insertIndex then tracks the
            // line after the last non-blank line of that section, so blank lines that separate
            // sections stay below the new key.
            int sectionIndex = -1;
            int insertIndex = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string temp = lines[i].Trim();
                if (temp.StartsWith("[") && temp.EndsWith("]"))
                {
                    // Reaching any header after the wanted section ends the search, so only the
                    // first section with that name is edited.
                    if (sectionIndex >= 0)
                    {
                        break;
                    }
                    if (string.Equals(temp.Substring(1, temp.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                    {
                        sectionIndex = i;
                        insertIndex = i + 1;
                    }
                    continue;
                }
                // Lines before the wanted section, including other sections' keys, are skipped.
                if (sectionIndex < 0)
                {
                    continue;
                }
                int index = temp.IndexOf('=');
                // Comment lines (;) and lines starting with = never match; the key comparison
                // ignores case and surrounding spaces, but the rewritten line uses the key as
                // passed, so ' PORT = 1' written with key 'Port' becomes 'Port=' plus the new
                // value.
                if (index > 0 && !temp.StartsWith(";")
                    && string.Equals(temp.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    lines[i] = key + "=" + value;
                    File.WriteAllLines(filePath, lines.ToArray(), Encoding.Default);
                    return;
                }
                // Comment lines count as content here, so a new key goes after a trailing comment
                // in the section. Example: [A], x=1, blank, [B] puts the new key at index 2, ahead
                // of the blank line.
                if (temp.Length > 0)
                {
                    insertIndex = i + 1;
                }
            }
            // A section that is not found is appended at the end of the file with its single key.
            if (sectionIndex < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                lines.Insert(insertIndex, key + "=" + value);
            }
            // The directory is created only on this path; the matched-key path above rewrites a
            // file that already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllLines(filePath, lines.ToArray(), Encoding.Default);
        }
        #endregion

        #region 数值转换
        /// <summary>
        /// 字符串转decimal，空或不是数字时为0
        /// </summary>
        public static decimal PaseDecimal(string value)
        {
            return ActivityLibraryComFunction.Function.getDecimal(value);
        }
        #endregion

        #region 报文
        /// <summary>
        /// 报文打包：{(LEN:字符数)报文}，UTF-8编码；接收方按字符数校验
        /// </summary>
        public static byte[] ObjectStringToBytes(string info)
        {
            return CommonClassLib.CommonFunction.ObjectStringToBytes(info);
        }

        /// <summary>
        /// 网关报文打包：前4字节为数据的字节数(小端)，再4字节保留为0，第8字节起为UTF-8的数据
        /// </summary>
        public static byte[] ObjectStringToBytes2(string info)
        {
            // The length prefix counts UTF-8 bytes, not characters: two Chinese characters encode
            // to 6 bytes, giving a 14-byte package whose first byte is 6.
            byte[] data = Encoding.UTF8.GetBytes(info);
            byte[] package = new byte[8 + data.Length];
            // BitConverter uses the machine's byte order, little-endian on x86 and x64; bytes 4 to
            // 7 stay zero because a new array is zero-filled.
            BitConverter.GetBytes(data.Length).CopyTo(package, 0);
            Buffer.BlockCopy(data, 0, package, 8, data.Length);
            return package;
        }

        /// <summary>
        /// 解析列表报文：infoT是多条记录的字段依次以@相连，每条记录的字段个数为propHeader(MyPropToString)
        /// 的属性个数，按此个数切分后交给每条记录的MyReadString；字段内的@由服务器转为`。
        /// infoT为空时返回空列表，末尾不足一条的字段不处理
        /// </summary>
        public static List<T> ObjectListFromString<T>(string propHeader, string infoT) where T : NetParent, new()
        {
            List<T> list = new List<T>();
            if (string.IsNullOrEmpty(infoT))
            {
                return list;
            }
            // The field count comes from the header, e.g. header a@b@c gives 3; with infoT
            // 1@2@3@4@5@6@7 records start at indexes 0 and 3, and the trailing 7 is dropped. A
            // trailing @ in infoT adds an empty field that counts toward the last record.
            int count = propHeader.Split('@').Length;
            string[] values = infoT.Split('@');
            for (int i = 0; i + count <= values.Length; i += count)
            {
                T obj = new T();
                // Each record's fields are rejoined with @ so MyReadString sees the same format as
                // a single-object message.
                obj.MyReadString(string.Join("@", values, i, count));
                list.Add(obj);
            }
            return list;
        }
        #endregion
    }
}
