// Stand-in for the remote signing and timestamp service, its DSS half: PKCS#1 and PKCS#7 sign and
// verify, and certificate validation, each answered as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace SignServer
{
    public static class Dss
    {
        private static readonly Dictionary<(string, string), string> SignatureAlgorithms =
            new Dictionary<(string, string), string>
            {
                { ("RSA", "SHA1"), "SHA1WITHRSA" },
                { ("RSA", "SHA256"), "SHA256WITHRSA" },
                { ("SM2", "SM3"), "SM3WITHSM2" },
                { ("SM2", "SHA256"), "SHA256WITHSM2" }
            };

        public static void Map(WebApplication app, KeyStore keys)
        {
            app.MapPost("api/sign", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                return Program.Json(() => Sign(keys, form));
            });
            app.MapPost("api/signVerify", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                return Program.Json(() => Verify(keys, form));
            });
            app.MapPost("api/validateCert", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                return Program.Json(() => ValidateCert(keys, form));
            });
        }

        private static Dictionary<string, object> Sign(KeyStore keys, IFormCollection form)
        {
            var isPkcs1 = IsPkcs1(form);
            var srcData = Encoding.UTF8.GetBytes(Program.Required(form, "srcData"));
            var certCode = Program.Required(form, "certCode");
            var withContent = isPkcs1 ? null : Program.Required(form, "withContent");
            var algorithm = SignatureAlgorithm(form);
            var signer = keys.Signer(form["asymAlgo"], certCode);

            byte[] signedData;
            if (isPkcs1)
            {
                var pkcs1 = SignerUtilities.GetSigner(algorithm);
                pkcs1.Init(true, new ParametersWithRandom(signer.PrivateKey, KeyStore.Random));
                pkcs1.BlockUpdate(srcData, 0, srcData.Length);
                signedData = pkcs1.GenerateSignature();
            }
            else
            {
                var generator = new CmsSignedDataGenerator();
                generator.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder().Build(
                    new Asn1SignatureFactory(algorithm, signer.PrivateKey, KeyStore.Random), signer.Certificate));
                generator.AddCertificate(signer.Certificate);
                signedData = generator.Generate(new CmsProcessableByteArray(srcData), withContent == "true")
                    .GetEncoded(Asn1Encodable.Der);
            }

            var certificate = signer.Certificate;
            return new Dictionary<string, object>
            {
                { "signedData", Convert.ToBase64String(signedData) },
                { "certSN", certificate.SerialNumber.ToString(16) },
                { "certSubject", certificate.SubjectDN.ToString() },
                { "certIssuer", certificate.IssuerDN.ToString() },
                { "certData", Convert.ToBase64String(certificate.GetEncoded()) }
            };
        }

        private static Dictionary<string, object> Verify(KeyStore keys, IFormCollection form)
        {
            return IsPkcs1(form) ? VerifyPkcs1(keys, form) : VerifyP7(keys, form);
        }

        private static Dictionary<string, object> VerifyPkcs1(KeyStore keys, IFormCollection form)
        {
            var srcData = Encoding.UTF8.GetBytes(Program.Required(form, "srcData"));
            var signedData = Base64(Program.Required(form, "signedData"), 10102);
            var algorithm = SignatureAlgorithm(form);
            var certificate = string.IsNullOrEmpty(form["certData"])
                ? keys.Signer(form["asymAlgo"], Program.Required(form, "certCode")).Certificate
                : ParseCertificate(form["certData"]);

            bool verified;
            try
            {
                var verifier = SignerUtilities.GetSigner(algorithm);
                verifier.Init(false, certificate.GetPublicKey());
                verifier.BlockUpdate(srcData, 0, srcData.Length);
                verified = verifier.VerifySignature(signedData);
            }
            catch (Exception)
            {
                verified = false;
            }

            if (!verified)
            {
                throw new Fault(10132, "signature does not verify");
            }

            return new Dictionary<string, object>();
        }

        /// <summary>
        /// Empty srcData means the content is attached to signedData, and is given back; otherwise
        /// signedData is detached and verified over srcData.
        /// </summary>
        private static Dictionary<string, object> VerifyP7(KeyStore keys, IFormCollection form)
        {
            keys.Root(Program.Required(form, "asymAlgo"));
            var encoded = Base64(Program.Required(form, "signedData"), 10138);
            string srcData = form["srcData"];
            CmsSignedData signed;
            try
            {
                signed = string.IsNullOrEmpty(srcData)
                    ? new CmsSignedData(encoded)
                    : new CmsSignedData(new CmsProcessableByteArray(Encoding.UTF8.GetBytes(srcData)), encoded);
            }
            catch (Exception)
            {
                throw new Fault(10138, "signedData is not PKCS#7");
            }

            bool verified;
            try
            {
                var signers = signed.GetSignerInfos().GetSigners();
                verified = signers.Count > 0 && signers.All(signer =>
                    signed.GetCertificates().EnumerateMatches(signer.SignerID).Any(signer.Verify));
            }
            catch (Exception)
            {
                verified = false;
            }

            if (!verified)
            {
                throw new Fault(10132, "signature does not verify");
            }

            var reply = new Dictionary<string, object>();
            if (string.IsNullOrEmpty(srcData))
            {
                var content = new MemoryStream();
                signed.SignedContent.Write(content);
                reply["srcData"] = Encoding.UTF8.GetString(content.ToArray());
            }

            return reply;
        }

        private static Dictionary<string, object> ValidateCert(KeyStore keys, IFormCollection form)
        {
            var root = keys.Root(Program.Required(form, "asymAlgo"));
            var certificate = ParseCertificate(Program.Required(form, "certData"));
            try
            {
                certificate.Verify(root.GetPublicKey());
            }
            catch (Exception)
            {
                throw new Fault(10133, "not issued by the " + form["asymAlgo"] + " root");
            }

            if (!certificate.IsValidNow)
            {
                throw new Fault(10134, "certificate is outside its validity");
            }

            return new Dictionary<string, object>();
        }

        /// <summary>
        /// True for Pkcs1Base64, false for P7Base64; any other signMethod is refused.
        /// </summary>
        private static bool IsPkcs1(IFormCollection form)
        {
            var signMethod = Program.Required(form, "signMethod");
            if (signMethod != "Pkcs1Base64" && signMethod != "P7Base64")
            {
                throw new Fault(10131, "unsupported signMethod " + signMethod);
            }

            return signMethod == "Pkcs1Base64";
        }

        private static string SignatureAlgorithm(IFormCollection form)
        {
            var pair = (Program.Required(form, "asymAlgo"), Program.Required(form, "hashAlgo"));
            if (!SignatureAlgorithms.TryGetValue(pair, out var algorithm))
            {
                throw new Fault(10102, "unsupported algorithm pair " + pair);
            }

            return algorithm;
        }

        private static byte[] Base64(string value, int faultCode)
        {
            try
            {
                return Convert.FromBase64String(value);
            }
            catch (FormatException)
            {
                throw new Fault(faultCode, "not base64");
            }
        }

        private static X509Certificate ParseCertificate(string certData)
        {
            try
            {
                return new X509CertificateParser().ReadCertificate(Convert.FromBase64String(certData))
                       ?? throw new FormatException();
            }
            catch (Exception)
            {
                throw new Fault(10140, "certData is not a certificate");
            }
        }
    }
}
