/*
 * Event payload carrying one ZJUserInfo to IEventData handlers.
 */
using JsonFx.Serialization;
using UnityEngine;

public class UserEventData : IEventData {
  public ZJUserInfo data;
}
