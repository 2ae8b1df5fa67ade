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
        Attach
    }

    /// <summary>
    /// P1 and P7 are the only signing methods the server accepts.
    /// </summary>
    public enum SignFormat
    {
        P1,
        P7
    }

    public enum HashAlgo
    {
        SM3, SHA1, SHA256
    }
}
