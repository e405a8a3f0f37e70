/*
 * Transforms byte arrays through five symmetric cipher layers keyed from one key and salt, and
 * offers little-endian helpers for packing integers and sizing buffers in four-byte steps. The
 * constructor draws each layer's key and IV in turn from one derived byte stream, so the layer
 * order fixes which bytes each layer receives.
 */
using System.Security.Cryptography;
using System.Text;


internal abstract class LayeredCipher
{
    private readonly SymmetricAlgorithm[] _algorithms;

    public LayeredCipher (byte[] key,long salt):this(key,LongToBytes(salt))
{}
   public LayeredCipher(byte[] key, byte[] saltBytes)
{
    // Bytes are taken in sequence: layer one's key, then its IV, then layer two's key, and so on,
    // so changing the layer count or sizes changes the material of every later layer.
    var derivedBytes=new FallbackDeriveBytes(key,saltBytes,1);
    var algorithms=new SymmetricAlgorithm[ 5];
for(int index=0;index<5;index++)
{   var cipherBlockAlgorithm=new CascadeCipher(new SymmetricAlgorithm[]{new InnerCipher ()});
cipherBlockAlgorithm.Key=derivedBytes.GetBytes(cipherBlockAlgorithm.KeySize/8);
cipherBlockAlgorithm.IV=derivedBytes.GetBytes(cipherBlockAlgorithm.GetBlockSize() /8);
algorithms [index]=cipherBlockAlgorithm;
}
    _algorithms=algorithms;
}

 /// <summary>
 /// Rounds up to a multiple of 4: 5 gives 8 and 8 stays 8. PaddedLength adds 4 first, so 5 becomes
 /// 12.
 /// </summary>
 protected   static    int RoundUpToBlock(int size)
 {return (size+3)/4*4;}
public  static  int PaddedLength(int size){return RoundUpToBlock(size+4);}
protected static byte[] LongToBytes(long salt)
    {
        byte[] saltsBytes = new byte[8];
        WriteLong(salt, saltsBytes, 0);
        return saltsBytes;
    }
/// <summary>
/// Writes the least significant byte first, so 0x0102 becomes 02 01 followed by six zero bytes.
/// </summary>
protected   static  void WriteLong(long salt,byte[] buffer,int startIndex){
 buffer [startIndex]=(byte)salt;
        buffer [startIndex+1]=(byte)(salt>>8);
        buffer [startIndex+2]=(byte)(salt>>16);
        buffer [startIndex+3]=(byte)(salt>>24);
        buffer [startIndex+4]=(byte)(salt>>32);
        buffer [startIndex+5]=(byte)(salt>>40);
        buffer [startIndex+6]=(byte)(salt>>48);
        buffer [startIndex+7]=(byte)(salt>>56);}
protected   static    int ReadInt32(byte[] buffer,int startIndex)
{return      buffer [startIndex]|(buffer[startIndex+1]<<8)|(buffer[startIndex+2]<<16)|(buffer[startIndex+3]<<24);}
protected  static    void WriteInt32(int salt,byte[] buffer,int startIndex)
{ buffer [startIndex]=(byte)salt ;
 buffer [startIndex+1]=(byte)(salt>>8);
 buffer [startIndex+2]=(byte)(salt>>16) ;
 buffer [startIndex+3]=(byte)(salt>>24) ;}
/// <summary>
/// Encryption runs the layers first to last as encrypt, decrypt, encrypt, decrypt, encrypt.
/// Decryption runs them last to first starting with decrypt, so each of its steps undoes the
/// matching step of encryption.
/// </summary>
protected byte[]  Apply ( byte[] data,bool encrypt)
{
    
  if(encrypt)
{
foreach (var t in _algorithms )
{if(encrypt)
{using (var contrib=t.CreateEncryptor ())
{ data= contrib.TransformFinalBlock (data,0,data.Length );}}
else
{using (var contrib=t.CreateDecryptor ())
{data=contrib .TransformFinalBlock ( data,0,data.Length); }}
 encrypt=!encrypt;
}}
else
{
for (int index=_algorithms.Length-1;index>=0;index--)
{
    var cryptoTransform =_algorithms[index];
    if(encrypt){
using (var contrib=cryptoTransform.CreateEncryptor ())
{ data= contrib.TransformFinalBlock (data,0,data.Length );}}
    else{using (var contrib=cryptoTransform .CreateDecryptor ())
{data=contrib .TransformFinalBlock ( data,0,data.Length); }} 
     encrypt=!encrypt;
        
    }}
    return data ;
    }
}
