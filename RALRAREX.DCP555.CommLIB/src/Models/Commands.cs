using System.Collections.Generic;
using Newtonsoft.Json;

namespace RALRAREX.DCP555.CommLIB.Models
{
    /// <summary>
    /// A request to the device; ProtocolUtil picks the verb from the runtime type.
    /// </summary>
    public interface ICommand
    {
    }

    /// <summary>
    /// Serialized as the request's JSON: path, format and value.
    /// </summary>
    public class CommandBase : ICommand
    {
        public string path { get; set; }
        public string format { get; set; }
        public object value { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public class GetCommand : CommandBase
    {
    }

    public class SetCommand : CommandBase
    {
    }

    public class SubscribeCommand : CommandBase
    {
    }

    public class ExecuteCommand : CommandBase
    {
        public ExecuteCommand()
        {
            arguments = new List<object>();
        }

        public string command { get; set; }
        public List<object> arguments { get; private set; }
    }

    /// <summary>
    /// A batch of gets, sent as one JSON array.
    /// </summary>
    public class GetCommands : List<GetCommand>, ICommand
    {
    }

    public class SetCommands : List<SetCommand>, ICommand
    {
    }

    /// <summary>
    /// Queue indexes: commands go before queries.
    /// </summary>
    public enum QueuePriority
    {
        Cmd = 0,
        Qry = 1
    }

    public class CommMessage
    {
        public CommMessage(object sender, ICommand command)
        {
            Sender = sender;
            Command = command;
        }

        public object Sender { get; private set; }
        public ICommand Command { get; private set; }
    }
}
