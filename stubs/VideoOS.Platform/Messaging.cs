// Stand-in for VideoOS.Platform.Messaging: messages that EnvironmentManager hands to the
// receivers whose filter names the message's id.
using System;

namespace VideoOS.Platform.Messaging
{
    public delegate object MessageReceiver(Message message, FQID destination, FQID sender);

    public class Message
    {
        public Message(string messageId, object data)
        {
            MessageId = messageId;
            Data = data;
        }

        public string MessageId { get; private set; }
        public object Data { get; private set; }
    }

    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; private set; }
    }

    public static class MessageId
    {
        public static class SmartClient
        {
            public const string ShownWorkSpaceChangedIndication = "SmartClient.ShownWorkSpaceChangedIndication";
            public const string WorkSpaceStateChangedIndication = "SmartClient.WorkSpaceStateChangedIndication";
        }
    }
}
