using SyncData;
using Xunit;

namespace Tests
{
    public class SyncDataTests
    {
        [Fact]
        public void EncryptBase64_DecryptsBackAndCarriesHeader()
        {
            string enc = C_Encrypt.EncryptBase64("LED sync data", "key");
            // the 7-character "!!...!!" header that DataBase strips before decrypting
            Assert.Matches("^!!.{3}!!", enc);
            Assert.Equal("LED sync data", C_Encrypt.DecryptBase64(enc.Substring(7), "key"));
        }
    }
}
