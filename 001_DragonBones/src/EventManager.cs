/*
 * Singleton event hub mapping each EventName to one multicast CommonEvent. Init seeds every enum
 * value with a no-op delegate. AddEvent, RemoveEvent and TriggerEvent only act on keys seeded that
 * way and log a warning otherwise, so Init must run before any subscriber registers. Handlers run
 * synchronously on the caller's thread, in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager {
  private static readonly EventManager _instance = new EventManager();

  #region Event Define
  public delegate void CommonEvent(IEventData data);

  #endregion

  #region Event Management
  /// <summary>
  /// 事件列表
  /// </summary>
  public Dictionary<EventName, CommonEvent> _dicEvents = new Dictionary<EventName, CommonEvent>();


  private static CommonEvent df;

  static EventManager() {
    
  }

  private EventManager() {

  }

  public static EventManager Instance {
    get {
      return _instance;
    }
  }

  public int Init() {
    var vals = Enum.GetValues(typeof(EventName));
    foreach (EventName item in vals) {
      AddDelegate(item);
    }
    return 0;
  }


  private void AddDelegate(EventName key) {
    if (!_dicEvents.ContainsKey(key)) {
      // The no-op entry keeps the value non-null after all real handlers are removed, so
      // triggering an event with no listeners is silent.
      CommonEvent commonEvent = (data) => { };
      _dicEvents.Add(key, commonEvent);
    }
  }


  /// <summary>
  /// 触发事件
  /// </summary>
  public void TriggerEvent(EventName key, IEventData param) {
    if (_dicEvents.ContainsKey(key)) {
      if (_dicEvents[key] != null) {
        _dicEvents[key](param);
      } else {
        DebugUtil.LogWarning("没有移除事件:" + key);
      }
    } else {
      DebugUtil.LogWarning("没有定义事件:" + key);
    }
  }


  /// <summary>
  /// 注册事件
  /// </summary>
  public void AddEvent(EventName strEventKey, CommonEvent attachEvent) {
    if (_dicEvents.ContainsKey(strEventKey)) {
      _dicEvents[strEventKey] = (CommonEvent)Delegate.Combine(_dicEvents[strEventKey], attachEvent);
    } else {
      DebugUtil.LogWarning("没有定义事件:" + strEventKey);
    }
  }

  /// <summary>
  /// 移除事件
  /// </summary>
  public void RemoveEvent(EventName strEventKey, CommonEvent attachEvent) {
    if (_dicEvents.ContainsKey(strEventKey)) {
      // Delegate.Remove drops only the last matching occurrence, so a handler added twice needs
      // two removals.
      _dicEvents[strEventKey] = (CommonEvent)Delegate.Remove(_dicEvents[strEventKey], attachEvent);
    } else {
      DebugUtil.LogWarning("没有定义事件:" + strEventKey);
    }
  }

  #endregion


}
