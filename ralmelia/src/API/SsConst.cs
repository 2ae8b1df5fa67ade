/*
 * Enumerations naming the choices of signing algorithm, P7 mode, signature format and hash
 * algorithm.
 */
namespace ralmelia.API
{
    public enum SignAlgo
    {
        SM2,
        RSA
    }

    public enum P7Mode
    {
        Detach,
        Normal
    }

    public enum SignFormat
    {
        Pkcs1Base64,
        P7Base64
    }

    public enum HashAlgo
    {
        SM3, SHA1, SHA256
    }
}
