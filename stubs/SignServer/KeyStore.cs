// Stand-in for the remote signing and timestamp service: the keys and certificates it signs with,
// made in memory at start.
using System;
using System.Collections.Generic;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace SignServer
{
    public class Credential
    {
        public Credential(AsymmetricKeyParameter privateKey, X509Certificate certificate)
        {
            PrivateKey = privateKey;
            Certificate = certificate;
        }

        public AsymmetricKeyParameter PrivateKey { get; }

        public X509Certificate Certificate { get; }
    }

    /// <summary>
    /// For each of RSA and SM2: a self-signed root, and issued by it a signing credential for every
    /// certCode and a timestamp (TSA) credential.
    /// </summary>
    public class KeyStore
    {
        public static readonly SecureRandom Random = new SecureRandom();

        private static readonly Dictionary<string, string> CertSignatureAlgorithms = new Dictionary<string, string>
        {
            { "RSA", "SHA256WITHRSA" },
            { "SM2", "SM3WITHSM2" }
        };

        private readonly Dictionary<string, Credential> _roots = new Dictionary<string, Credential>();
        private readonly Dictionary<(string, string), Credential> _signers = new Dictionary<(string, string), Credential>();
        private readonly Dictionary<string, Credential> _tsas = new Dictionary<string, Credential>();
        private long _serial;

        public KeyStore(IEnumerable<string> certCodes)
        {
            foreach (var asymAlgo in CertSignatureAlgorithms.Keys)
            {
                var rootKeys = NewKeyPair(asymAlgo);
                var root = Issue(asymAlgo, "CN=Stand-in " + asymAlgo + " Root", rootKeys.Public, null, rootKeys.Private, false);
                _roots[asymAlgo] = new Credential(rootKeys.Private, root);
                foreach (var certCode in certCodes)
                {
                    _signers[(asymAlgo, certCode)] = NewCredential(asymAlgo, "CN=" + certCode, false);
                }

                _tsas[asymAlgo] = NewCredential(asymAlgo, "CN=Stand-in " + asymAlgo + " TSA", true);
            }
        }

        /// <summary>
        /// The root of asymAlgo; an algorithm other than RSA or SM2 is a format error.
        /// </summary>
        public X509Certificate Root(string asymAlgo)
        {
            if (!_roots.TryGetValue(asymAlgo, out var root))
            {
                throw new Fault(10102, "unsupported asymAlgo " + asymAlgo);
            }

            return root.Certificate;
        }

        public Credential Signer(string asymAlgo, string certCode)
        {
            Root(asymAlgo);
            if (!_signers.TryGetValue((asymAlgo, certCode), out var signer))
            {
                throw new Fault(10130, "certificate not found: " + certCode);
            }

            return signer;
        }

        public Credential Tsa(string asymAlgo)
        {
            Root(asymAlgo);
            return _tsas[asymAlgo];
        }

        public static string CertSignatureAlgorithm(string asymAlgo)
        {
            return CertSignatureAlgorithms[asymAlgo];
        }

        /// <summary>
        /// A new key with a certificate for it issued by the root of asymAlgo; a timestamping one
        /// carries the critical extended key usage that RFC 3161 asks of a TSA certificate.
        /// </summary>
        private Credential NewCredential(string asymAlgo, string subject, bool timeStamping)
        {
            var keys = NewKeyPair(asymAlgo);
            var root = _roots[asymAlgo];
            var certificate = Issue(asymAlgo, subject, keys.Public, root.Certificate, root.PrivateKey, timeStamping);
            return new Credential(keys.Private, certificate);
        }

        private static AsymmetricCipherKeyPair NewKeyPair(string asymAlgo)
        {
            if (asymAlgo == "RSA")
            {
                var rsa = new RsaKeyPairGenerator();
                rsa.Init(new KeyGenerationParameters(Random, 2048));
                return rsa.GenerateKeyPair();
            }

            var ec = new ECKeyPairGenerator();
            ec.Init(new ECKeyGenerationParameters(GMObjectIdentifiers.sm2p256v1, Random));
            return ec.GenerateKeyPair();
        }

        private X509Certificate Issue(string asymAlgo, string subject, AsymmetricKeyParameter publicKey,
            X509Certificate issuer, AsymmetricKeyParameter issuerKey, bool timeStamping)
        {
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(++_serial));
            generator.SetSubjectDN(new X509Name(subject));
            generator.SetIssuerDN(issuer?.SubjectDN ?? new X509Name(subject));
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(publicKey);
            if (issuer == null)
            {
                generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
            }

            if (timeStamping)
            {
                generator.AddExtension(X509Extensions.ExtendedKeyUsage, true,
                    new ExtendedKeyUsage(KeyPurposeID.id_kp_timeStamping));
            }

            return generator.Generate(new Asn1SignatureFactory(CertSignatureAlgorithms[asymAlgo], issuerKey, Random));
        }
    }
}
