/*
 * Hashes a string's UTF-8 bytes with MD5; the 16-byte digest exactly fills a Guid, so equal
 * strings give equal Guids.
 */
namespace Evmeria.Framework.Encryption
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public static class Md5Sum
    {
        public static Guid GetMd5SumAsGuid(string value)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }
    }
}
