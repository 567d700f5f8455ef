/*
 * Serializable message that pairs a numeric ID with text. The data contract names and member order
 * (ID first) fix how serializers write it.
 */
namespace PellaTia {
    #region DataContract

    [System.Runtime.Serialization.DataContractAttribute(Name = "SDK_Message")]
    public class SDK_Message {
        public SDK_Message(int MessageID, string Message) {
            this.MessageID = MessageID;
            this.Message = Message;
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "MessageID", Order = 1)]
        public int MessageID { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Message", Order = 2)]
        public string Message { get; set; }
    }

    #endregion
}
