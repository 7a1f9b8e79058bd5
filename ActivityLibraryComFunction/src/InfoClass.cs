/*
 * Message passed between windows: a type string plus an untyped payload object.
 */
using System;

namespace ActivityLibraryComFunction
{
    /// <summary>
    /// 窗口间传递的消息：MesType为消息类型，ob为消息内容(按类型是KLineInfo、ZDMessage、字符串等)
    /// </summary>
    public class InfoClass
    {
        public string MesType;
        public object ob;
    }
}
