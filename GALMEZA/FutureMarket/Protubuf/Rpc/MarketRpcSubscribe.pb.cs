/*
 * Client side of a gRPC service with four remote calls: three unary calls and one server-streaming
 * call. Each request and response message type gets a marshaller that turns it into protobuf bytes
 * and back. Each call gets a static method descriptor that ties its name and kind to those
 * marshallers. The nested client wraps a channel or call invoker and sends every public overload
 * through these descriptors, so renaming a method or changing a message type must be done
 * consistently in the marshaller, the descriptor and the client methods. The code itself imposes
 * no order among the four calls.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using grpc = global::Grpc.Core;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GALMEZA.FutureMarket.Protubuf.Rpc {
  /// <summary>
  /// Static holder for the service name, marshallers, method descriptors and the client class; it
  /// keeps no per-call state, so one set of descriptors is shared by every client instance.
  /// </summary>
  public static class SubMarketService
  {
    /// <summary>
    /// Service name sent with every call; gRPC joins it with the method name into the call path,
    /// for example /GALMEZA.FutureMarket.Protubuf.Rpc.SubMarketService/Subscribe, so it must match
    /// the name the server registers.
    /// </summary>
    static readonly string __ServiceName = "GALMEZA.FutureMarket.Protubuf.Rpc.SubMarketService";

    /// <summary>
    /// Each marshaller serializes a message with ToByteArray and parses received bytes with that
    /// message type's static Parser, so the payload is plain protobuf with nothing added here.
    /// </summary>
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest> __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeInitRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), SubscribeInitRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse> __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeInitResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), SubscribeInitResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeBuilder> __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeBuilder = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), SubscribeBuilder.Parser.ParseFrom);
    /// <summary>
    /// Within this service PushMarketData appears only as the element type of the BuildConnection
    /// response stream.
    /// </summary>
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.PushMarketData> __Marshaller_PG_FutureMarket_Protubuf_Rpc_PushMarketData = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), PushMarketData.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest> __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), SubscribeRequest.Parser.ParseFrom);
    /// <summary>
    /// Both Subscribe and Unsubscribe return SubscribeResponse, so this single response marshaller
    /// serves both calls.
    /// </summary>
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), SubscribeResponse.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest> __Marshaller_PG_FutureMarket_Protubuf_Rpc_UnsubscribeRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), UnsubscribeRequest.Parser.ParseFrom);

    /// <summary>
    /// Unary call: one SubscribeInitRequest goes out and exactly one SubscribeInitResponse comes
    /// back.
    /// </summary>
    static readonly grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest, global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse> __Method_CreateSubscribeToken = new grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest, global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CreateSubscribeToken",
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeInitRequest,
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeInitResponse);

    /// <summary>
    /// Server-streaming call: the client sends a single SubscribeBuilder and then reads any number
    /// of PushMarketData messages until the server ends the stream or the call is cancelled.
    /// </summary>
    static readonly grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeBuilder, global::GALMEZA.FutureMarket.Protubuf.Rpc.PushMarketData> __Method_BuildConnection = new grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeBuilder, global::GALMEZA.FutureMarket.Protubuf.Rpc.PushMarketData>(
        grpc::MethodType.ServerStreaming,
        __ServiceName,
        "BuildConnection",
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeBuilder,
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_PushMarketData);

    /// <summary>
    /// Subscribe and Unsubscribe are both unary and take different request types, but they reuse
    /// the same response type and marshaller.
    /// </summary>
    static readonly grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest, global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> __Method_Subscribe = new grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest, global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Subscribe",
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeRequest,
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeResponse);

    static readonly grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest, global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> __Method_Unsubscribe = new grpc::Method<global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest, global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Unsubscribe",
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_UnsubscribeRequest,
        __Marshaller_PG_FutureMarket_Protubuf_Rpc_SubscribeResponse);

    /// <summary>Service descriptor</summary>
    public static pbr::ServiceDescriptor Descriptor
    {
      // Looks the service up by position in the file descriptor held by the reflection class;
      // index 0 only holds while this is the first service declared in that file, and another
      // service placed ahead of it would be returned instead.
      get { return global::GALMEZA.FutureMarket.Protubuf.Rpc.MarketRpcSubscribeReflection.Descriptor.Services[0]; }
    }

    /// <summary>Client for SubMarketService</summary>
    public class SubMarketServiceClient : grpc::ClientBase<SubMarketServiceClient>
    {
      /// <summary>Creates a new client for SubMarketService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public SubMarketServiceClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for SubMarketService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public SubMarketServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected SubMarketServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected SubMarketServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Convenience overload: packs headers, deadline and cancellation token into CallOptions and
      /// forwards to the next overload; a null deadline sets no deadline on the call.
      /// </summary>
      public virtual global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse CreateSubscribeToken(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CreateSubscribeToken(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse CreateSubscribeToken(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest request, grpc::CallOptions options)
      {
        // Blocks the calling thread until the response arrives; the null host argument leaves the
        // destination to the channel's own target, and a failed call surfaces as an RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_CreateSubscribeToken, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse> CreateSubscribeTokenAsync(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CreateSubscribeTokenAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitResponse> CreateSubscribeTokenAsync(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeInitRequest request, grpc::CallOptions options)
      {
        // Returns at once; the caller awaits the returned AsyncUnaryCall for the response and
        // should dispose it to release the call's resources.
        return CallInvoker.AsyncUnaryCall(__Method_CreateSubscribeToken, null, options, request);
      }
      /// <summary>
      /// BuildConnection has no blocking variant: both overloads return the streaming call object
      /// immediately, and messages are read from its ResponseStream.
      /// </summary>
      public virtual grpc::AsyncServerStreamingCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.PushMarketData> BuildConnection(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeBuilder request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BuildConnection(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncServerStreamingCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.PushMarketData> BuildConnection(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeBuilder request, grpc::CallOptions options)
      {
        // The returned call stays open while the caller reads from it; disposing it or cancelling
        // the token in the options ends the stream, so the caller owns its lifetime.
        return CallInvoker.AsyncServerStreamingCall(__Method_BuildConnection, null, options, request);
      }
      public virtual global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse Subscribe(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Subscribe(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse Subscribe(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest request, grpc::CallOptions options)
      {
        // Same blocking pattern as CreateSubscribeToken, but carries a SubscribeRequest through
        // the Subscribe descriptor.
        return CallInvoker.BlockingUnaryCall(__Method_Subscribe, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> SubscribeAsync(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SubscribeAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> SubscribeAsync(global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Subscribe, null, options, request);
      }
      public virtual global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse Unsubscribe(global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Unsubscribe(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse Unsubscribe(global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest request, grpc::CallOptions options)
      {
        // Goes through its own Unsubscribe descriptor but yields the same SubscribeResponse type
        // as Subscribe, so the two replies cannot be told apart by type alone.
        return CallInvoker.BlockingUnaryCall(__Method_Unsubscribe, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> UnsubscribeAsync(global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return UnsubscribeAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::GALMEZA.FutureMarket.Protubuf.Rpc.SubscribeResponse> UnsubscribeAsync(global::GALMEZA.FutureMarket.Protubuf.Rpc.UnsubscribeRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Unsubscribe, null, options, request);
      }
      /// <summary>
      /// ClientBase calls this when it derives a new client from an existing one, for example
      /// through WithHost, so the copy keeps this client type and takes the given configuration.
      /// </summary>
      protected override SubMarketServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        return new SubMarketServiceClient(configuration);
      }
    }

  }
}
#endregion
