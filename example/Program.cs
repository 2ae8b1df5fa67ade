/*
 * Command-line demo that runs a signing service's calls through DssApi and TSSApi and prints each
 * call's error code and its description. Main reads host, port, certificate code, text and an
 * optional algorithm from the arguments. It builds one ExampleConfig, which both clients share.
 * Each result feeds later calls: the certificate data and signatures from the signing calls go to
 * the verify and validate calls, and the timestamp request bytes go to the response call, whose
 * bytes are then verified and parsed. Main never checks an errorCode before moving on.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using dss_api;
using ralmelia.API;
using tss_api;

namespace example
{
    /// <summary>
    /// Gives the SDK clients a fixed scheme plus the host and port taken from the command line.
    /// </summary>
    public class ExampleConfig : ISsApiSdkConfig
    {
        private readonly string _host;
        private readonly int _port;

        public ExampleConfig(string host, int port)
        {
            _host = host;
            _port = port;
        }

        public string GetScheme()
        {
            // Always plain http; no argument selects another scheme.
            return "http";
        }

        public string GetBasePath()
        {
            return _host;
        }

        public int GetPort()
        {
            return _port;
        }
    }

    /// <summary>
    /// Calls every DssApi and TSSApi method once on the text:
    /// dotnet run --project example -- HOST PORT CERTCODE TEXT [RSA|SM2]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // If fewer than four arguments are given, indexing args throws
            // IndexOutOfRangeException, and a port that is not an integer makes int.Parse throw
            // FormatException.
            var config = new ExampleConfig(args[0], int.Parse(args[1]));
            var certCode = args[2];
            var text = args[3];
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that SignAlgo
            // lacks; with no fifth argument, RSA is used.
            var algo = args.Length > 4 ? Enum.Parse<SignAlgo>(args[4]) : SignAlgo.RSA;
            var dss = new DssApi(config);
            var tss = new TSSApi(config);

            // The certificate data returned here is reused by the PKCS#1 verify call below and by
            // certificate validation.
            var p1 = dss.SOF_SignData(algo, HashAlgo.SHA256, certCode, text);
            Print("SOF_SignData", p1, "signedData=" + Short(p1.SignedData) + " certSN=" + p1.CertSn
                + " certSubject=" + p1.CertSubject + " certIssuer=" + p1.CertIssuer);
            Print("SOF_VerifySignedData", dss.SOF_VerifySignedData(algo, HashAlgo.SHA256, certCode, p1.CertData,
                text, p1.SignedData), "");

            // The attached form carries the text inside the signature, so the verify call takes
            // only the signature and hands the text back as SrcData.
            var attached = dss.SOF_SignDataByP7(algo, HashAlgo.SHA256, certCode, text);
            Print("SOF_SignDataByP7", attached, "signedData=" + Short(attached.SignedData));
            var verified = dss.SOF_VerifySignedDataByP7(algo, attached.SignedData);
            Print("SOF_VerifySignedDataByP7", verified, "srcData=" + verified.SrcData);

            // The detached form leaves the text out, so the text must be passed again when
            // verifying.
            var detached = dss.SOF_SignDetachData(algo, HashAlgo.SHA256, certCode, text);
            Print("SOF_SignDetachData", detached, "signedData=" + Short(detached.SignedData));
            Print("SOF_VerifyDetachSignedData", dss.SOF_VerifyDetachSignedData(algo, text, detached.SignedData), "");

            Print("SOF_ValidateCertificate", dss.SOF_ValidateCertificate(algo, p1.CertData),
                "certData=" + Short(p1.CertData));

            // The digest is taken over the UTF-8 bytes here; SHA-256 gives 32 bytes, which matches
            // the HashAlgo.SHA256 named in the request.
            var digest = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            // Buff holds the request's bytes; they are passed as-is to the response call below.
            var query = tss.SOF_CreateTimeStampRequest(algo, HashAlgo.SHA256, digest).Buff;
            Console.WriteLine("SOF_CreateTimeStampRequest: " + query.Length + " bytes");
            var response = tss.SOF_CreateTimeStampResponse(algo, query).Buff;
            Console.WriteLine("SOF_CreateTimeStampResponse: " + response.Length + " bytes");
            Print("SOF_VerifyTimeStampResponse", tss.SOF_VerifyTimeStampResponse(algo, response), "");
            PrintParsed(tss.SOF_ParseTimeStampResponse(response));

            // The service computes the digest of the content itself, so no local hash is needed on
            // this path.
            var byContent = tss.SOF_CreateTimeStampResponseByContent(algo, HashAlgo.SHA256,
                Encoding.UTF8.GetBytes(text)).Buff;
            Console.WriteLine("SOF_CreateTimeStampResponseByContent: " + byContent.Length + " bytes");
            PrintParsed(tss.SOF_ParseTimeStampResponse(byContent));
        }

        private static void PrintParsed(tss_api.API.TsParseResponseReps parsed)
        {
            // SignedTime is printed with a 24-hour clock down to whole seconds.
            Print("SOF_ParseTimeStampResponse", parsed, "signedTime=" + parsed.SignedTime.ToString("yyyy-MM-dd HH:mm:ss")
                + " digestAlgo=" + parsed.DigestAlgo + " signAlgo=" + parsed.SignAlgo + " sid=" + parsed.Sid
                + " content=" + parsed.Content);
        }

        /// <summary>
        /// The fields string follows the error code and may be empty for calls that return nothing
        /// else.
        /// </summary>
        private static void Print(string call, SsJsonResp resp, string fields)
        {
            Console.WriteLine(call + ": errorCode " + resp.ErrorCode + " (" + SsApiError.LookupErrorDescribe(resp.ErrorCode)
                + ") " + fields);
        }

        private static string Short(string base64)
        {
            // A null value, or one of 24 characters or fewer, is returned unchanged; a
            // 30-character value becomes its first 24 characters plus "...", 27 in all.
            return base64 == null || base64.Length <= 24 ? base64 : base64.Substring(0, 24) + "...";
        }
    }
}
