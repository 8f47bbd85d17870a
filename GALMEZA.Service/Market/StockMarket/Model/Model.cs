/*
 * Defines three protocol buffer message classes for the stock market feed: a string response, a
 * level-2 switch response that carries a string, and a server-change notice that carries an
 * integer server type. Each class holds field number 1 plus a set of unknown fields. MergeFrom
 * reads tags from a stream, WriteTo and CalculateSize emit only non-default values, and Clone,
 * Equals and GetHashCode copy and compare both the field and the unknown fields. A static parser
 * creates an empty instance and merges input into it.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.Diagnostics;

namespace GALMEZA.Service.Market.StockMarket.Model
{
    public sealed class CommonStringResponse : IMessage<CommonStringResponse>
    {
        /// <summary>
        /// Keeps fields read from the wire whose tags this class does not know, so they survive a
        /// read and rewrite; stays null until one arrives.
        /// </summary>
        private UnknownFieldSet _unknownFields;


        [DebuggerNonUserCode]
        public static MessageParser<CommonStringResponse> Parser => _parser;

        /// <summary>
        /// Looks up this message's descriptor at index 72 of the file descriptor's message list;
        /// reflection and ToString rely on it.
        /// </summary>
        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => HstongMarketDefineReflection.Descriptor.MessageTypes[72];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        /// <summary>
        /// The wire tag 10 used below is (1 &lt;&lt; 3) | 2, that is field 1 with the
        /// length-delimited wire type.
        /// </summary>
        public const int DataFieldNumber = 1;
        /// <summary>
        /// Starts as the empty string, the proto3 default, so Data is never null and the Length
        /// checks below never meet a null.
        /// </summary>
        private string data_ = "";

        [DebuggerNonUserCode]
        public CommonStringResponse()
        {
        }

        [DebuggerNonUserCode]
        public CommonStringResponse(CommonStringResponse other) : this()
        {
            data_ = other.data_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public CommonStringResponse Clone()
        {
            return new CommonStringResponse(this);
        }

        [DebuggerNonUserCode]
        public string Data
        {
            get
            {
                return data_;
            }
            // CheckNotNull throws ArgumentNullException on null, which keeps the never-null rule
            // that WriteTo and GetHashCode depend on.
            set
            {
                data_ = ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as CommonStringResponse);
        }

        /// <summary>
        /// Two messages are equal when their Data strings match ordinally and their unknown field
        /// sets are equal; null is never equal, and the same instance always is.
        /// </summary>
        [DebuggerNonUserCode]
        public bool Equals(CommonStringResponse other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(other, this))
            {
                return true;
            }
            if (Data != other.Data)
            {
                return false;
            }
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in each non-default part, so an empty message with no unknown
            // fields hashes to 1, matching Equals, which treats such messages as equal.
            var hash = 1;
            if (Data.Length != 0)
            {
                hash ^= Data.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            // Renders the message as JSON for logs and debugging, not for wire use.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            // Proto3 omits default values: an empty Data writes nothing, and a reader then sees
            // the empty default again.
            if (Data.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Data);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            var size = 0;
            if (Data.Length != 0)
            {
                // One byte for tag 10 plus the length prefix and the UTF-8 bytes; a 5-character
                // ASCII string gives 1 + 1 + 5 = 7.
                size += 1 + CodedOutputStream.ComputeStringSize(Data);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CommonStringResponse other)
        {
            if (other == null)
            {
                return;
            }
            // Only a non-empty string overwrites, so merging a message whose Data is empty never
            // clears this one.
            if (other.Data.Length != 0)
            {
                Data = other.Data;
            }
            // Unknown fields from both messages are combined rather than replaced.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop; if field 1 repeats,
            // the last value wins.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Any tag other than 10, including field 1 sent with a different wire
                        // type, is stored as unknown instead of being dropped.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    case 10:
                        {
                            Data = input.ReadString();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Shared parser whose factory supplies a fresh empty instance for each parse, which
        /// MergeFrom(CodedInputStream) then fills.
        /// </summary>
        private static readonly MessageParser<CommonStringResponse> _parser = new MessageParser<CommonStringResponse>(() => new CommonStringResponse());
    }

    /// <summary>
    /// Same layout and behaviour as CommonStringResponse, with its single string field named
    /// Success and descriptor index 73.
    /// </summary>
    public sealed class Lv2SwitchResponse : IMessage<Lv2SwitchResponse>
    {
        private UnknownFieldSet _unknownFields;


        [DebuggerNonUserCode]
        public static MessageParser<Lv2SwitchResponse> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor { get { return HstongMarketDefineReflection.Descriptor.MessageTypes[73]; } }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

        public const int SuccessFieldNumber = 1;
        /// <summary>
        /// Empty by default and never null; as with Data, an empty Success is neither written nor
        /// counted in the size or the hash.
        /// </summary>
        private string success_ = "";

        [DebuggerNonUserCode]
        public Lv2SwitchResponse()
        {
        }

        [DebuggerNonUserCode]
        public Lv2SwitchResponse(Lv2SwitchResponse other) : this()
        {
            success_ = other.success_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public Lv2SwitchResponse Clone()
        {
            return new Lv2SwitchResponse(this);
        }

        [DebuggerNonUserCode]
        public string Success
        {
            get { return success_; }
            // Null is rejected with ArgumentNullException, so a caller that means "unset" must
            // assign the empty string.
            set { success_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as Lv2SwitchResponse);
        }

        [DebuggerNonUserCode]
        public bool Equals(Lv2SwitchResponse other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Success != other.Success) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            var hash = 1;
            if (Success.Length != 0) hash ^= Success.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            if (Success.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Success);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            var size = 0;
            if (Success.Length != 0)
            {
                // The tag byte plus length-prefixed UTF-8 text, sized as for
                // CommonStringResponse.Data.
                size += 1 + CodedOutputStream.ComputeStringSize(Success);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(Lv2SwitchResponse other)
        {
            if (other == null)
            {
                return;
            }
            // An empty Success in the source leaves the current value in place.
            if (other.Success.Length != 0)
            {
                Success = other.Success;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    // Tag 10 is field 1 read as a length-delimited string; the last occurrence in
                    // the input is kept.
                    case 10:
                        {
                            Success = input.ReadString();
                            break;
                        }
                }
            }
        }

        private static readonly MessageParser<Lv2SwitchResponse> _parser = new MessageParser<Lv2SwitchResponse>(() => new Lv2SwitchResponse());
    }

    /// <summary>
    /// Notice carrying a single int32 server type as field 1, at descriptor index 74; zero is the
    /// default and acts as unset throughout.
    /// </summary>
    public sealed class SocketServerIpChangedNotify : IMessage<SocketServerIpChangedNotify>
    {
        private UnknownFieldSet _unknownFields;


        [DebuggerNonUserCode]
        public static MessageParser<SocketServerIpChangedNotify> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor { get { return HstongMarketDefineReflection.Descriptor.MessageTypes[74]; } }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

        /// <summary>
        /// The wire tag 8 used below is (1 &lt;&lt; 3) | 0, that is field 1 with the varint wire
        /// type.
        /// </summary>
        public const int ServerTypeFieldNumber = 1;
        private int serverType_;

        [DebuggerNonUserCode]
        public SocketServerIpChangedNotify()
        {
        }

        [DebuggerNonUserCode]
        public SocketServerIpChangedNotify(SocketServerIpChangedNotify other) : this()
        {
            serverType_ = other.serverType_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public SocketServerIpChangedNotify Clone()
        {
            return new SocketServerIpChangedNotify(this);
        }

        [DebuggerNonUserCode]
        public int ServerType
        {
            get { return serverType_; }
            // Any int is accepted, including zero, which is simply not written.
            set
            {
                serverType_ = value;
            }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as SocketServerIpChangedNotify);
        }

        [DebuggerNonUserCode]
        public bool Equals(SocketServerIpChangedNotify other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (ServerType != other.ServerType) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            var hash = 1;
            // Zero adds nothing, so a default notice with no unknown fields hashes to 1.
            if (ServerType != 0) hash ^= ServerType.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            // A zero ServerType is omitted from the output, and a reader restores it as zero.
            if (ServerType != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(ServerType);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            var size = 0;
            if (ServerType != 0)
            {
                // Varint length: values 0 to 127 take one byte, so ServerType 5 sizes as 1 + 1 =
                // 2, while negative values are sign-extended and take 10 bytes.
                size += 1 + CodedOutputStream.ComputeInt32Size(ServerType);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(SocketServerIpChangedNotify other)
        {
            if (other == null)
            {
                return;
            }
            // Merging cannot reset ServerType to zero, since a zero in the source is skipped.
            if (other.ServerType != 0)
            {
                ServerType = other.ServerType;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
                        break;
                    // Tag 8 reads a varint as int32; the same field sent with another wire type
                    // falls to the default branch and is kept as unknown.
                    case 8:
                        {
                            ServerType = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Creates a fresh empty notice for each parse.
        /// </summary>
        private static readonly MessageParser<SocketServerIpChangedNotify> _parser = new MessageParser<SocketServerIpChangedNotify>(() => new SocketServerIpChangedNotify());
    }

}
