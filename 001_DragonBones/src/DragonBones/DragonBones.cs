using System;

namespace DragonBones
{
    /// <summary>
    /// 动画淡出时对其他动画状态的影响。
    /// </summary>
    
    public enum AnimationFadeOutMode
    {
        /// <summary>
        /// 不替换任何动画状态。
        /// </summary>
        None = 0,
        /// <summary>
        /// 替换同层动画状态。
        /// </summary>
        SameLayer = 1,
        /// <summary>
        /// 替换同组动画状态。
        /// </summary>
        SameGroup = 2,
        /// <summary>
        /// 替换同层且同组动画状态。
        /// </summary>
        SameLayerAndGroup = 3,
        /// <summary>
        /// 替换所有动画状态。
        /// </summary>
        All = 4,
    }

    /// <summary>
    /// 骨架的类型。
    /// </summary>
    public enum ArmatureType
    {
        /// <summary>
        /// 无类型。
        /// </summary>
        None = -1,
        /// <summary>
        /// 骨架类型。
        /// </summary>
        Armature = 0,
        /// <summary>
        /// 影片剪辑类型。
        /// </summary>
        MovieClip = 1,
        /// <summary>
        /// 舞台类型。
        /// </summary>
        Stage = 2
    }

    [Flags]
    internal enum BoneTransformDirty
    {
        None = 0,
        Self = 1,
        All = 2
    }

    /// <summary>
    /// 混合模式。
    /// </summary>
    public enum BlendMode
    {
        /// <summary>
        /// 无混合。
        /// </summary>
        None = -1,
        /// <summary>
        /// 正常。
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 添加。（变亮）
        /// </summary>
        Add = 1,
        /// <summary>
        /// Alpha。（变暗）
        /// </summary>
        Alpha = 2,
        /// <summary>
        /// 变暗。
        /// </summary>
        Darken = 3,
        /// <summary>
        /// 差值。
        /// </summary>
        Difference = 4,
        /// <summary>
        /// 擦除。
        /// </summary>
        Erase = 5,
        /// <summary>
        /// 强光。
        /// </summary>
        HardLight = 6,
        /// <summary>
        /// 反色。
        /// </summary>
        Invert = 7,
        /// <summary>
        /// 层叠。
        /// </summary>
        Layer = 8,
        /// <summary>
        /// 变亮。
        /// </summary>
        Lighten = 9,
        /// <summary>
        /// 相乘。（正片叠底）
        /// </summary>
        Multiply = 10,
        /// <summary>
        /// 叠加。
        /// </summary>
        Overlay = 11,
        /// <summary>
        /// 滤色。（屏幕）
        /// </summary>
        Screen = 12,
        /// <summary>
        /// 减色。
        /// </summary>
        Subtract = 13
    }

    /// <summary>
    /// 边界框类型。
    /// </summary>
    public enum BoundingBoxType
    {
        /// <summary>
        /// 无类型。
        /// </summary>
        None = -1,
        /// <summary>
        /// 矩形。
        /// </summary>
        Rectangle = 0,
        /// <summary>
        /// 椭圆。
        /// </summary>
        Ellipse = 1,
        /// <summary>
        /// 多边形。
        /// </summary>
        Polygon = 2
    }

    [Flags]
    internal enum OutCode
    {
        InSide = 0, // 0000
        Left = 1, // 0001
        Right = 2, // 0010
        Top = 4, // 0100
        Bottom = 8 // 1000
    }

    /// <summary>
    /// 显示对象类型。
    /// </summary>
    public enum DisplayType
    {
        /// <summary>
        /// 无类型。
        /// </summary>
        None = -1,
        /// <summary>
        /// 图片类型。
        /// </summary>
        Image = 0,
        /// <summary>
        /// 骨架类型。
        /// </summary>
        Armature = 1,
        /// <summary>
        /// 网格类型。
        /// </summary>
        Mesh = 2,
        /// <summary>
        /// 边界框类型。
        /// </summary>
        BoundingBox = 3
    }

    /// <summary>
    /// 动作类型。
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// 无类型。
        /// </summary>
        None = -1,
        /// <summary>
        /// 播放动作。
        /// </summary>
        Play = 0
    }

    /// <summary>
    /// 事件类型。
    /// </summary>
    public enum EventType
    {
        /// <summary>
        /// 无类型。
        /// </summary>
        None = -1,
        /// <summary>
        /// 动画帧事件。
        /// </summary>
        Frame = 10,
        Sound = 11
    }


    public delegate void ListenerDelegate<T>(string type, T eventObject);

    /// <summary>
    /// 自定义事件分发接口。
    /// </summary>
    public interface IEventDispatcher<T>
    {
        /// <summary>
        /// 是否包含指定类型的事件。
        /// </summary>
        /// <param name="type">事件类型。</param>
        /// <returns>包含指定类型的事件。</returns>
        bool HasEventListener(string type);
        /// <summary>
        /// 添加事件。
        /// </summary>
        /// <param name="type">事件类型。</param>
        /// <param name="listener">事件句柄。</param>
        void AddEventListener(string type, ListenerDelegate<T> listener);
        /// <summary>
        /// 移除事件。
        /// </summary>
        /// <param name="type">事件类型。</param>
        /// <param name="listener">事件句柄。</param>
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
        /// <summary>
        /// 分发事件。
        /// </summary>
        /// <param name="type">事件类型。</param>
        /// <param name="eventObject">事件数据。</param>
        void DispatchEvent(string type, T eventObject);
    }

    /// <summary>
    /// 骨架代理接口。
    /// @version DragonBones 3.0
    /// @language zh_CN
    /// </summary>
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        /// <summary>
        /// @private
        /// </summary>
        void _onClear();
        /// <summary>
        /// 释放资源。
        /// @version DragonBones 4.5
        /// @language zh_CN
        /// </summary>
        void Dispose(bool disposeProxy);
        /// <summary>
        /// 获取内部骨架。
        /// @version DragonBones 4.5
        /// @language zh_CN
        /// </summary>
        Armature armature { get; }
        /// <summary>
        /// 获取动画控制器。
        /// @version DragonBones 3.0
        /// @language zh_CN
        /// </summary>
        Animation animation { get; }
    }

    /// <summary>
    /// 可进行时间驱动的接口。
    /// @version DragonBones 3.0
    /// @language zh_CN
    /// </summary>
    public interface IAnimateble
    {
        /// <summary>
        /// 更新动画。
        /// @version DragonBones 3.0
        /// @language zh_CN
        /// </summary>
        void AdvanceTime(float passedTime);
        /// <summary>
        /// 查询或设置该实例所属的 WorldClock 实例。
        /// @version DragonBones 3.0
        /// @language zh_CN
        /// </summary>
        WorldClock clock { set; get; }
    }
}
