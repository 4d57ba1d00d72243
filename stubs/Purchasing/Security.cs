// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): it holds no key, so every receipt is refused.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId) { }

        public void Validate(string receipt)
        {
            // Every receipt is refused here, whereas Unity IAP parses the receipt and throws only
            // when it fails to validate.
            throw new IAPSecurityException("no key to check the receipt");
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() { return Array.Empty<byte>(); }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return Array.Empty<byte>(); }
    }

    public static class UnityChannelTangle
    {
        public static byte[] Data() { return Array.Empty<byte>(); }
    }
}
