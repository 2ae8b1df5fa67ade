// Stand-in for the remote signing and timestamp service that the SDK talks to; it does the real
// cryptography with BouncyCastle, on keys and certificates made in memory at start.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

namespace SignServer
{
    /// <summary>
    /// A failure with the error code of the SDK's table (ralmelia/src/API/SsApiError.cs).
    /// </summary>
    public class Fault : Exception
    {
        public Fault(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            BuildApp(args).Run();
        }

        /// <summary>
        /// Builds the server from its command line: --urls, and --certs with the certCodes to issue.
        /// </summary>
        public static WebApplication BuildApp(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var certCodes = (builder.Configuration["certs"] ?? "").Split(',',
                StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var keys = new KeyStore(certCodes);
            var app = builder.Build();
            Dss.Map(app, keys);
            Tss.Map(app, keys);
            return app;
        }

        /// <summary>
        /// Runs a handler and answers its fields as JSON with errorCode 0, or a Fault's code and
        /// message, with HTTP 200 either way.
        /// </summary>
        public static IResult Json(Func<Dictionary<string, object>> handler)
        {
            try
            {
                var reply = handler();
                reply["errorCode"] = 0;
                reply["msg"] = "success";
                return Results.Json(reply);
            }
            catch (Fault fault)
            {
                return FaultReply(fault, 200);
            }
        }

        /// <summary>
        /// Runs a handler and answers its bytes, or a Fault's code and message as JSON with HTTP 400.
        /// </summary>
        public static IResult Bytes(Func<byte[]> handler, string contentType)
        {
            try
            {
                return Results.Bytes(handler(), contentType);
            }
            catch (Fault fault)
            {
                return FaultReply(fault, 400);
            }
        }

        /// <summary>
        /// The value of a form field or query parameter; a missing or empty one is refused.
        /// </summary>
        public static string Required(IEnumerable<KeyValuePair<string, StringValues>> fields, string name)
        {
            string value = fields.FirstOrDefault(field => field.Key == name).Value;
            if (string.IsNullOrEmpty(value))
            {
                throw new Fault(10101, "missing " + name);
            }

            return value;
        }

        private static IResult FaultReply(Fault fault, int status)
        {
            return Results.Json(new Dictionary<string, object>
            {
                { "errorCode", fault.Code },
                { "msg", fault.Message }
            }, statusCode: status);
        }
    }
}
