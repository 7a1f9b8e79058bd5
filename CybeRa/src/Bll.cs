namespace CybeRa
{
    /// <summary>
    /// 在界面线程上执行的无参数操作(Dispatcher.Invoke用)
    /// </summary>
    public delegate void Bll();
}
