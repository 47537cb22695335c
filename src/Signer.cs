/*
 * Signs bytes with SHA256withRSA, using the first private key in a PKCS#12 store that is read from
 * a file path or from in-memory bytes. One password unlocks both the store and the key. A failure
 * that maps to a Java exception is printed and gives null.
 */
using System;

using java.io;
using java.security;
using java.lang;
using java.util;






public class Signer : java.lang.Object
{

	public virtual byte[] createSignature(byte[] data, string keystorePath, string password)
	{
		 byte[] signArray = null;
		try 
		{  
             KeyStore keystore = KeyStore.getInstance("PKCS12");
             java.io.FileInputStream fis = new java.io.FileInputStream(keystorePath);
             try
             {
                 keystore.load(fis, password.ToCharArray());
             }
             finally
             {
                 fis.close();
             }
             java.util.Enumeration iter = keystore.aliases(); 
             // Only the first alias is used. An empty store makes nextElement throw, so the method
             // returns null.
             string alias = (string)iter.nextElement(); 
             PrivateKey pk = (PrivateKey) keystore.getKey(alias, password.ToCharArray()); 
             Signature signature = Signature.getInstance("SHA256withRSA");  
             signature.initSign(pk);
             signature.update(data, 0, data.Length);
             signArray = signature.sign(); 
		}
		catch (System.Exception e)
		{
			// Java exceptions are printed and swallowed, so signArray stays null. A Throwable that
			// is not an Exception, such as an Error, is rethrown.
			java.lang.Throwable t = ikvm.runtime.Util.mapException(e);
			if (!(t is java.lang.Exception))
			{
				throw;
			}
			t.printStackTrace();
		}
		return signArray;
	}

	 public virtual byte[] createSignature1(byte[] data, byte[] keystoreBytes, string password)
	   { 
		 byte[] signArray = null; 
		 try 
		 {  
               // The store is read from keystoreBytes in memory.
               ByteArrayInputStream bai = new ByteArrayInputStream(keystoreBytes); 
               KeyStore keystore = KeyStore.getInstance("PKCS12");
               keystore.load(bai, password.ToCharArray());
               java.util.Enumeration iter = keystore.aliases();
               string alias = (string)iter.nextElement();
               PrivateKey pk = (PrivateKey) keystore.getKey(alias, password.ToCharArray());
               Signature signature = Signature.getInstance("SHA256withRSA");
               signature.initSign(pk);

                signature.update(data, 0, data.Length);
                signArray = signature.sign();
		  }
         catch (System.Exception e) 
		 {
              java.lang.Throwable t = ikvm.runtime.Util.mapException(e);
              if (!(t is java.lang.Exception))
              {
                  throw;
              }
              t.printStackTrace();
         } 
         return signArray; 
  } 
	 
	 
}
