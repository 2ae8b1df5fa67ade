/*
 * xUnit tests that run DssApi against the server held by ServerFixture. They check that PKCS#1,
 * attached and detached signatures verify and that certificate validation behaves as expected.
 * Success is checked as errorCode 0. Failures are checked as specific codes: 10132 for a signature
 * that does not verify, 10133 for a wrong issuer, 10140 for data that is not a certificate, and
 * 10130 for an unknown certificate code. The tests expect the server to know the certCodes signer1
 * and signer2, but not nobody.
 */
using dss_api;
using ralmelia.API;
using Xunit;

namespace tests
{
    /// <summary>
    /// The "server" collection supplies the ServerFixture passed to the constructor, and xUnit does
    /// not run the tests of one collection in parallel with each other.
    /// </summary>
    [Collection("server")]
    public class DssApiTests
    {
        /// <summary>
        /// The text mixes ASCII with non-ASCII characters, so the attached-signature test checks
        /// that multibyte text comes back intact.
        /// </summary>
        private const string Text = "text to sign, 签名";
        private readonly DssApi _dss;

        public DssApiTests(ServerFixture server)
        {
            // xUnit makes a new instance for each test, so every test gets its own client on the
            // shared server configuration.
            _dss = new DssApi(server.Config);
        }

        [Fact]
        public void SignDataGivesAPkcs1SignatureOfTheNamedCertificate()
        {
            var signed = _dss.SOF_SignData(SignAlgo.RSA, HashAlgo.SHA256, "signer1", Text);

            Assert.Equal(0, signed.ErrorCode);
            Assert.Equal("CN=signer1", signed.CertSubject);
            // The null certCode makes verification depend on the certificate data returned by the
            // signing call.
            Assert.Equal(0, _dss.SOF_VerifySignedData(SignAlgo.RSA, HashAlgo.SHA256, null, signed.CertData,
                Text, signed.SignedData).ErrorCode);
        }

        [Fact]
        public void VerifySignedDataTakesCertDataOrCertCodeAndRefusesOtherText()
        {
            var signed = _dss.SOF_SignData(SignAlgo.SM2, HashAlgo.SM3, "signer2", Text);

            Assert.Equal(0, _dss.SOF_VerifySignedData(SignAlgo.SM2, HashAlgo.SM3, "signer2", null,
                Text, signed.SignedData).ErrorCode);
            Assert.Equal(0, _dss.SOF_VerifySignedData(SignAlgo.SM2, HashAlgo.SM3, null, signed.CertData,
                Text, signed.SignedData).ErrorCode);
            // Changing the text while keeping the signature must give 10132.
            Assert.Equal(10132, _dss.SOF_VerifySignedData(SignAlgo.SM2, HashAlgo.SM3, "signer2", null,
                "other text", signed.SignedData).ErrorCode);
        }

        [Fact]
        public void SignDataByP7EmbedsTheTextThatVerifyGivesBack()
        {
            var signed = _dss.SOF_SignDataByP7(SignAlgo.RSA, HashAlgo.SHA256, "signer1", Text);
            Assert.Equal(0, signed.ErrorCode);
            // Certificate data is returned for the attached form as well.
            Assert.NotNull(signed.CertData);

            var verified = _dss.SOF_VerifySignedDataByP7(SignAlgo.RSA, signed.SignedData);
            Assert.Equal(0, verified.ErrorCode);
            Assert.Equal(Text, verified.SrcData);
        }

        [Fact]
        public void SignDetachDataVerifiesOnlyOverItsText()
        {
            // Uses SHA1, the other RSA digest this test class exercises.
            var signed = _dss.SOF_SignDetachData(SignAlgo.RSA, HashAlgo.SHA1, "signer1", Text);
            Assert.Equal(0, signed.ErrorCode);

            Assert.Equal(0, _dss.SOF_VerifyDetachSignedData(SignAlgo.RSA, Text, signed.SignedData).ErrorCode);
            Assert.Equal(10132, _dss.SOF_VerifyDetachSignedData(SignAlgo.RSA, "other text", signed.SignedData).ErrorCode);
            // A detached signature holds no text, so verifying it as an attached one is expected
            // to give 10132.
            Assert.Equal(10132, _dss.SOF_VerifySignedDataByP7(SignAlgo.RSA, signed.SignedData).ErrorCode);
        }

        [Fact]
        public void ValidateCertificateChecksParsingAndIssuer()
        {
            var sm2 = _dss.SOF_SignData(SignAlgo.SM2, HashAlgo.SM3, "signer1", Text).CertData;

            Assert.Equal(0, _dss.SOF_ValidateCertificate(SignAlgo.SM2, sm2).ErrorCode);
            // A string that does not parse as a certificate is expected to give 10140.
            Assert.Equal(10140, _dss.SOF_ValidateCertificate(SignAlgo.SM2, "Z2FyYmFnZQ==").ErrorCode);
            // An SM2 certificate checked under RSA is expected to fail the issuer check with
            // 10133.
            Assert.Equal(10133, _dss.SOF_ValidateCertificate(SignAlgo.RSA, sm2).ErrorCode);
        }

        [Fact]
        public void UnknownCertCodeGives10130()
        {
            // A certCode the server never issued is expected to give 10130.
            Assert.Equal(10130, _dss.SOF_SignDataByP7(SignAlgo.RSA, HashAlgo.SHA256, "nobody", Text).ErrorCode);
        }
    }
}
