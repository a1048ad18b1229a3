/*
 * Two enums pick a message dialog's buttons and icon; neither sets explicit values, so members
 * number from zero in declared order.
 */
namespace CALVILIX.Tools
{
    /// <summary>
    /// Default value is OK, member zero.
    /// </summary>
    public enum MessageDialogButtonEnum
    {
        /// <summary>
        /// OK按钮
        /// </summary>
        OK,
        /// <summary>
        /// OK和Cancel按钮
        /// </summary>
        OKCancel
    }

    /// <summary>
    /// Default value is None, member zero.
    /// </summary>
    public enum MessageDialogIconEnum
    {
        /// <summary>
        /// 不显示图标
        /// </summary>
        None,
        /// <summary>
        /// 提示图标
        /// </summary>
        Info,
        /// <summary>
        /// 错误图标
        /// </summary>
        Error,
        /// <summary>
        /// 警告图标
        /// </summary>
        Warning
    }
}
