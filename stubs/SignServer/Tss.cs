// Stand-in for the remote signing and timestamp service, its RFC 3161 half: timestamp queries,
// responses signed by the TSA key of asymAlgo, their verification and parsing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Nist;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities.Collections;

namespace SignServer
{
    public static class Tss
    {
        private const string Query = "application/timestamp-query";
        private const string Reply = "application/timestamp-reply";

        /// <summary>
        /// Digest names of the SDK's HashAlgo, with their OIDs and lengths.
        /// </summary>
        private static readonly Dictionary<string, (string Oid, int Length)> Digests =
            new Dictionary<string, (string, int)>
            {
                { "SHA1", (TspAlgorithms.Sha1, 20) },
                { "SHA256", (TspAlgorithms.Sha256, 32) },
                { "SM3", (TspAlgorithms.SM3, 32) }
            };

        private static readonly DerObjectIdentifier Policy = new DerObjectIdentifier("1.2.3.4.1");

        public static void Map(WebApplication app, KeyStore keys)
        {
            app.MapPost("api/tsRequest", async (HttpRequest request) =>
            {
                var body = await Body(request);
                return Program.Bytes(() => CreateRequest(keys, request.Query, body).GetEncoded(), Query);
            });
            app.MapPost("api/tsResponse", async (HttpRequest request) =>
            {
                var body = await Body(request);
                return Program.Bytes(() => CreateResponse(keys, request.Query, ParseRequest(body)), Reply);
            });
            app.MapPost("api/tsResponseByContent", async (HttpRequest request) =>
            {
                var body = await Body(request);
                return Program.Bytes(() => CreateResponse(keys, request.Query,
                    CreateRequest(keys, request.Query, Hash(request.Query, body))), Reply);
            });
            app.MapPost("api/tsVerify", async (HttpRequest request) =>
            {
                var body = await Body(request);
                return Program.Json(() => Verify(keys, request.Query, body));
            });
            app.MapPost("api/tsParseResponse", async (HttpRequest request) =>
            {
                var body = await Body(request);
                return Program.Json(() => Parse(body));
            });
        }

        /// <summary>
        /// A TimeStampReq for the digest, asking for the TSA certificate, with a random nonce.
        /// </summary>
        private static TimeStampRequest CreateRequest(KeyStore keys, IQueryCollection query, byte[] digest)
        {
            keys.Root(Program.Required(query, "asymAlgo"));
            var (oid, length) = Digest(query);
            if (digest.Length != length)
            {
                throw new Fault(10102, "a " + query["digestAlgo"] + " digest has " + length + " bytes");
            }

            var generator = new TimeStampRequestGenerator();
            generator.SetCertReq(true);
            return generator.Generate(oid, digest, new BigInteger(64, KeyStore.Random));
        }

        private static byte[] Hash(IQueryCollection query, byte[] content)
        {
            return DigestUtilities.CalculateDigest(Digest(query).Oid, content);
        }

        private static byte[] CreateResponse(KeyStore keys, IQueryCollection query, TimeStampRequest request)
        {
            var asymAlgo = Program.Required(query, "asymAlgo");
            var tsa = keys.Tsa(asymAlgo);
            var signerInfo = new SignerInfoGeneratorBuilder().Build(new Asn1SignatureFactory(
                KeyStore.CertSignatureAlgorithm(asymAlgo), tsa.PrivateKey, KeyStore.Random), tsa.Certificate);
            var tokens = new TimeStampTokenGenerator(signerInfo,
                Asn1DigestFactory.Get(NistObjectIdentifiers.IdSha256), Policy, true);
            tokens.SetCertificates(CollectionUtilities.CreateStore(new[] { tsa.Certificate }));
            return new TimeStampResponseGenerator(tokens, TspAlgorithms.Allowed)
                .Generate(request, new BigInteger(64, KeyStore.Random), DateTime.UtcNow)
                .GetEncoded();
        }

        private static Dictionary<string, object> Verify(KeyStore keys, IQueryCollection query, byte[] body)
        {
            var tsa = keys.Tsa(Program.Required(query, "asymAlgo"));
            var token = ParseResponse(body).TimeStampToken ?? throw new Fault(10132, "the response holds no token");
            try
            {
                token.Validate(tsa.Certificate);
            }
            catch (TspException e)
            {
                throw new Fault(10132, e.Message);
            }

            return new Dictionary<string, object>();
        }

        private static Dictionary<string, object> Parse(byte[] body)
        {
            var token = ParseResponse(body).TimeStampToken ?? throw new Fault(10102, "the response holds no token");
            var info = token.TimeStampInfo;
            var signer = token.ToCmsSignedData().GetSignerInfos().GetSigners().Single();
            var certificate = token.GetCertificates().EnumerateMatches(token.SignerID).Single();
            return new Dictionary<string, object>
            {
                { "signedTime", new DateTimeOffset(info.GenTime).ToUnixTimeMilliseconds() },
                { "digestAlgo", Digests.First(digest => digest.Value.Oid == info.MessageImprintAlgOid).Key },
                {
                    "signAlgo",
                    SignerUtilities.GetEncodingName(signer.SignatureAlgorithm.Algorithm).Replace("-", "")
                        .ToUpperInvariant()
                },
                { "sid", token.SignerID.SerialNumber.ToString(16) },
                { "content", Convert.ToBase64String(info.GetMessageImprintDigest()) },
                { "signature", Convert.ToBase64String(signer.GetSignature()) },
                { "sigCert", Convert.ToBase64String(certificate.GetEncoded()) }
            };
        }

        private static TimeStampRequest ParseRequest(byte[] body)
        {
            try
            {
                return new TimeStampRequest(body);
            }
            catch (Exception)
            {
                throw new Fault(10102, "the body is not a TimeStampReq");
            }
        }

        private static TimeStampResponse ParseResponse(byte[] body)
        {
            try
            {
                return new TimeStampResponse(body);
            }
            catch (Exception)
            {
                throw new Fault(10102, "the body is not a TimeStampResp");
            }
        }

        private static (string Oid, int Length) Digest(IQueryCollection query)
        {
            if (!Digests.TryGetValue(Program.Required(query, "digestAlgo"), out var digest))
            {
                throw new Fault(10102, "unsupported digestAlgo " + query["digestAlgo"]);
            }

            return digest;
        }

        private static async Task<byte[]> Body(HttpRequest request)
        {
            var body = new MemoryStream();
            await request.Body.CopyToAsync(body);
            return body.ToArray();
        }
    }
}
