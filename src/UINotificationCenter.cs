/*
 * Integer-keyed event bus: each id maps to one multicast EventHandler, subscribers are combined
 * into it, and posting invokes them all synchronously. UINotificationCenter is the lazily created
 * single instance, and ClearTable drops every subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public abstract class XNotificationCenterBase {
    protected Dictionary<int, EventHandler> eventTable;

    protected XNotificationCenterBase() {
        eventTable = new Dictionary<int, EventHandler>();
    }

    //发布通知（发送消息)
    /*
     * name:消息名,只是一个标识
     */
    public void PostNotification(int name) {
        // Sends a null sender and EventArgs.Empty.
        PostNotification(name, null, EventArgs.Empty);
    }

    public void PostNotification(int name, object sender, EventArgs e) {
        // Ids never added, or whose handlers were all removed and left null, are ignored.
        if (eventTable.ContainsKey(name) && eventTable[name] != null) {
            eventTable[name](sender, e);
        }
    }

    //添加消息（添加事件）
    //订阅名为name的事件，但如果该事件不存在，则创建该事件
    public void AddEventHandler(int name, EventHandler handler) {
        if (!eventTable.ContainsKey(name)) {
            eventTable.Add(name, handler);
            return;
        }

        // Adding the same handler twice makes it run twice per post.
        eventTable[name] = (EventHandler)Delegate.Combine(eventTable[name], handler);
        
    }

    //移除消息监听
    public void RemoveEventHandler(int name, EventHandler handler) {
        if (eventTable.ContainsKey(name)) {
            // Removing the last handler stores null and keeps the key.
            eventTable[name] = (EventHandler)Delegate.Remove(eventTable[name], handler);
        }
    }

}

public class UINotificationCenter : XNotificationCenterBase {
    private static UINotificationCenter m_instance;
    public static UINotificationCenter Instance() {
        if (m_instance == null) {
            m_instance = new UINotificationCenter();
        }
        return m_instance;
    }

    private UINotificationCenter() {
    }

    //清除已订阅的所有事件
    public void ClearTable() {
        eventTable.Clear();
    }

}
