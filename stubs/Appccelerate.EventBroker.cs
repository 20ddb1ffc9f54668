// Stand-in for Appccelerate.EventBroker, which the package registry does not serve: only what
// WuLiMa uses. Register finds a subscriber's methods marked with EventSubscription, Unregister
// drops them, and Fire hands a topic's event to every registered subscriber of that topic.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Appccelerate.EventBroker {
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute {
        public EventSubscriptionAttribute(string topic, Type handlerType) {
            Topic = topic;
            HandlerType = handlerType;
        }

        public string Topic { get; }
        public Type HandlerType { get; }
    }

    namespace Handlers {
        /// <summary>
        /// The handler runs on the user interface thread that registered the subscriber.
        /// </summary>
        public sealed class OnUserInterface {
        }
    }

    public class EventBroker {
        private sealed class Subscription {
            public object Subscriber;
            public MethodInfo Handler;
            public string Topic;
            public SynchronizationContext UserInterface;
            public int UserInterfaceThreadId;
        }

        private readonly List<Subscription> m_subscriptions = new List<Subscription>();

        public void Register(object subscriber) {
            foreach (MethodInfo method in subscriber.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                foreach (EventSubscriptionAttribute attribute in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true)) {
                    var subscription = new Subscription { Subscriber = subscriber, Handler = method, Topic = attribute.Topic };
                    if (attribute.HandlerType == typeof(Handlers.OnUserInterface)) {
                        subscription.UserInterface = SynchronizationContext.Current;
                        subscription.UserInterfaceThreadId = Thread.CurrentThread.ManagedThreadId;
                    }
                    lock (m_subscriptions) m_subscriptions.Add(subscription);
                }
            }
        }

        public void Unregister(object subscriber) {
            lock (m_subscriptions) m_subscriptions.RemoveAll(s => s.Subscriber == subscriber);
        }

        /// <summary>
        /// A handler for the user interface is called at once on its own thread, and posted to it
        /// from any other thread, so a publisher never waits for the window.
        /// </summary>
        public void Fire(string topic, object sender, EventArgs e) {
            List<Subscription> subscriptions;
            lock (m_subscriptions) subscriptions = m_subscriptions.FindAll(s => s.Topic == topic);
            object[] args = { sender, e };
            foreach (Subscription subscription in subscriptions) {
                if (subscription.UserInterface == null || subscription.UserInterfaceThreadId == Thread.CurrentThread.ManagedThreadId) {
                    subscription.Handler.Invoke(subscription.Subscriber, args);
                } else {
                    subscription.UserInterface.Post(state => subscription.Handler.Invoke(subscription.Subscriber, args), null);
                }
            }
        }
    }
}
