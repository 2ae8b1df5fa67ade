/*
 * Runs the TSSApi timestamp client against the shared in-process server. The tests build a request
 * over a fixed SHA-256 digest, get a response for it, and then verify and parse that response.
 * BouncyCastle's TimeStampRequest and TimeStampResponse decode the returned bytes on their own, so
 * some checks do not rely on the client's parsing.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using ralmelia.API;
using tss_api;
using Xunit;

namespace tests
{
    [Collection("server")]
    public class TSSApiTests
    {
        /// <summary>
        /// SHA-256 gives 32 bytes, which matches HashAlgo.SHA256. The last test relies on a 20-byte
        /// array not matching.
        /// </summary>
        private static readonly byte[] Digest = SHA256.HashData(Encoding.UTF8.GetBytes("text to timestamp"));
        private readonly TSSApi _tss;

        public TSSApiTests(ServerFixture server)
        {
            _tss = new TSSApi(server.Config);
        }

        /// <summary>
        /// Builds a request query and sends it back to get the response bytes, using the same
        /// signing algorithm for both steps.
        /// </summary>
        private byte[] Response(SignAlgo signAlgo)
        {
            var query = _tss.SOF_CreateTimeStampRequest(signAlgo, HashAlgo.SHA256, Digest).Buff;
            return _tss.SOF_CreateTimeStampResponse(signAlgo, query).Buff;
        }

        [Fact]
        public void CreateTimeStampRequestGivesAQueryForTheDigest()
        {
            var query = _tss.SOF_CreateTimeStampRequest(SignAlgo.RSA, HashAlgo.SHA256, Digest).Buff;

            Assert.Equal(Digest, new TimeStampRequest(query).GetMessageImprintDigest());
        }

        [Fact]
        public void CreateTimeStampResponseGrantsATokenOverTheQuery()
        {
            var response = new TimeStampResponse(Response(SignAlgo.RSA));

            Assert.Equal(0, response.Status);
            Assert.Equal(Digest, response.TimeStampToken.TimeStampInfo.GetMessageImprintDigest());
        }

        [Fact]
        public void VerifyTimeStampResponseChecksTheTsaOfTheAlgorithm()
        {
            var response = Response(SignAlgo.RSA);

            Assert.Equal(0, _tss.SOF_VerifyTimeStampResponse(SignAlgo.RSA, response).ErrorCode);
            // The same RSA-issued response, verified as SM2, is expected to return 10132 instead
            // of 0.
            Assert.Equal(10132, _tss.SOF_VerifyTimeStampResponse(SignAlgo.SM2, response).ErrorCode);
        }

        [Fact]
        public void ParseTimeStampResponseGivesTheDigestAndTime()
        {
            var parsed = _tss.SOF_ParseTimeStampResponse(Response(SignAlgo.RSA));

            Assert.Equal(0, parsed.ErrorCode);
            Assert.Equal(Convert.ToBase64String(Digest), parsed.Content);
            Assert.Equal(HashAlgo.SHA256, parsed.DigestAlgo);
            Assert.Equal("SHA256WITHRSA", parsed.SignAlgo);
            // The signed time is checked within one minute either side of local now, which allows
            // for run time and small clock differences.
            Assert.InRange(parsed.SignedTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void CreateTimeStampResponseByContentStampsTheContentsDigest()
        {
            var content = Encoding.UTF8.GetBytes("content to timestamp");
            var response = _tss.SOF_CreateTimeStampResponseByContent(SignAlgo.SM2, HashAlgo.SM3, content).Buff;

            Assert.Equal(0, _tss.SOF_VerifyTimeStampResponse(SignAlgo.SM2, response).ErrorCode);
            var parsed = _tss.SOF_ParseTimeStampResponse(response);
            Assert.Equal("SM3WITHSM2", parsed.SignAlgo);
            // The expected Content is the Base64 of an SM3 digest computed here with BouncyCastle.
            // This shows the server hashed the raw content itself.
            Assert.Equal(Convert.ToBase64String(DigestUtilities.CalculateDigest("SM3", content)), parsed.Content);
        }

        [Fact]
        public void CreateTimeStampRequestRefusesADigestOfTheWrongLength()
        {
            // A 20-byte array given as a SHA-256 digest is expected to throw WebException.
            Assert.Throws<WebException>(() => _tss.SOF_CreateTimeStampRequest(SignAlgo.RSA, HashAlgo.SHA256, new byte[20]));
        }
    }
}
