/*
 * Writes a DES-encrypted XML configuration to a temporary file, then checks that GalleRoStorage
 * decrypts it with the same key and IV. It reads, sets, adds and removes string values, and Save
 * encrypts them again so that a second instance reads the changes back. A missing id reads as an
 * empty string, and removing the same id twice gives true and then false.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using reporterCRMI;
using Xunit;

namespace Tests
{
	public class GalleRoStorageTests
	{
		static readonly byte[] Key = { 1, 2, 3, 4, 5, 6, 7, 8 };
		static readonly byte[] IV = { 8, 7, 6, 5, 4, 3, 2, 1 };

		[Fact]
		public void EncryptedValuesAreReadSetRemovedAndSaved()
		{
			string file = Path.GetTempFileName();
			string xml = "<GalleRoConfiguration><Configuration Section=\"Storage\"><string id=\"server\"><![CDATA[mail.local]]></string><string id=\"user\"><![CDATA[ann]]></string></Configuration></GalleRoConfiguration>";
			using (FileStream fo = new FileStream(file, FileMode.Create))
			using (CryptoStream des = new CryptoStream(fo, new DESCryptoServiceProvider().CreateEncryptor(Key, IV), CryptoStreamMode.Write))
			{
				byte[] plain = Encoding.UTF8.GetBytes(xml);
				des.Write(plain, 0, plain.Length);
			}

			GalleRoStorage storage = new GalleRoStorage(file);
			storage.Load(Key, IV);
			Assert.Equal("mail.local", storage.GetValue("server"));
			Assert.Equal("", storage.GetValue("missing"));

			storage.SetValue("server", "smtp.local");
			storage.SetValue("port", "25");
			Assert.True(storage.RemoveValue("user"));
			Assert.False(storage.RemoveValue("user"));
			storage.Save(Key, IV);

			// The saved file must not hold the new value as plain text.
			Assert.DoesNotContain("smtp.local", File.ReadAllText(file));
			GalleRoStorage reread = new GalleRoStorage(file);
			reread.Load(Key, IV);
			Assert.Equal("smtp.local", reread.GetValue("server"));
			Assert.Equal("25", reread.GetValue("port"));
			Assert.Equal("", reread.GetValue("user"));
		}
	}
}
