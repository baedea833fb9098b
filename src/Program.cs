/*
 * Checks from the command line whether a hex-encoded RSA PKCS#1 signature matches the SHA-1 hash
 * of a code string, printing OK or FAIL. Main accepts only the form -c code -k hex. It hashes the
 * code's ASCII bytes and turns the first 128 hex characters into 64 signature bytes with MSB and
 * LSB. It then verifies those bytes against the embedded public key.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace verify_code
{
	class Program
	{
		/// <summary>
		/// XML key format as read by FromXmlString in Main.
		/// </summary>
		public static string pub_key = "<RSAKeyValue><Modulus>t/yzLfD9M+C59vxw5C+VTMpe+CMqVxCh33knNsRftF1FuWBS8r0X+rrsVaaUcIsYms7S/LIVnpdlGbPbbGeD9w==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		/// <summary>
		/// Maps an uppercase hex digit to its low-nibble value, e.g. 'B' gives 0x0B; any other
		/// character, lowercase included, gives zero.
		/// </summary>
		static byte LSB(char lsb)
		{
			byte lsbValue = 0x00;

			switch (lsb) {
			case '0': lsbValue = 0x00; break;
			case '1': lsbValue = 0x01; break;
			case '2': lsbValue = 0x02; break;
			case '3': lsbValue = 0x03; break;
			case '4': lsbValue = 0x04; break;
			case '5': lsbValue = 0x05; break;
			case '6': lsbValue = 0x06; break;
			case '7': lsbValue = 0x07; break;
			case '8': lsbValue = 0x08; break;
			case '9': lsbValue = 0x09; break;
			case 'A': lsbValue = 0x0A; break;
			case 'B': lsbValue = 0x0B; break;
			case 'C': lsbValue = 0x0C; break;
			case 'D': lsbValue = 0x0D; break;
			case 'E': lsbValue = 0x0E; break;
			case 'F': lsbValue = 0x0F; break;
			}

			return lsbValue;
		}

		/// <summary>
		/// High-nibble counterpart of LSB: 'B' gives 0xB0, so MSB('B') + LSB('7') is 0xB7;
		/// unmatched characters give zero.
		/// </summary>
		static byte MSB(char msb)
		{
			byte msbValue = 0x00;
	
			switch (msb) {
			case  '0': msbValue = 0x00; break;
			case  '1': msbValue = 0x10; break;
			case  '2': msbValue = 0x20; break;
			case  '3': msbValue = 0x30; break;
			case '4': msbValue = 0x40; break;
			case '5': msbValue = 0x50; break;
			case '6': msbValue = 0x60; break;
			case '7': msbValue = 0x70; break;
			case '8': msbValue = 0x80; break;
			case '9': msbValue = 0x90; break;
			case 'A': msbValue = 0xA0; break;
			case 'B': msbValue = 0xB0; break;
			case 'C': msbValue = 0xC0; break;
			case 'D': msbValue = 0xD0; break;
			case 'E': msbValue = 0xE0; break;
			case 'F': msbValue = 0xF0; break;
			}
	
			return msbValue;
		}

		static void Main(string[] args)
		{
			if(args.Length==4 && args[0].Equals("-c", StringComparison.Ordinal) && args[2].Equals("-k", StringComparison.Ordinal)){
				RSACryptoServiceProvider rsaPubKey = new RSACryptoServiceProvider();
				rsaPubKey.FromXmlString(pub_key);
				RSAPKCS1SignatureDeformatter rsaSignedDe = new RSAPKCS1SignatureDeformatter(rsaPubKey);
				rsaSignedDe.SetHashAlgorithm("SHA1");

				SHA1Managed sha = new SHA1Managed();
				byte[] inputHashValue;
				byte[] signedHashData = new byte[64];

				try {
					// Encoding.ASCII replaces non-ASCII characters with '?', so the hash covers
					// those replaced bytes.
					inputHashValue = sha.ComputeHash (Encoding.ASCII.GetBytes (args[1]));
					string key = args[3];

					// Byte i uses characters 2i and 2i+1; a key shorter than 128 characters
					// throws, and the catch turns that into FAIL, while characters past 128 are
					// ignored.
					for(int i=0;i<64;i++){
						signedHashData[i] = (byte)(MSB(key[(i*2)+0])+LSB(key[(i*2)+1]));
					}

					if (rsaSignedDe.VerifySignature (inputHashValue, signedHashData)) {
						Console.WriteLine("OK");
						return;
					}
				}
				catch {
				}
			}
			// Reached on wrong arguments, any exception, or a signature that does not verify.
			Console.WriteLine("FAIL");
		}
	}
}
