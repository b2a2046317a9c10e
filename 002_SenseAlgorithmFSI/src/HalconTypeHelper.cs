/*
 * Converts between raw 8-bit image buffers, HALCON image and region objects, and folders of image
 * or region files. Byte arrays become images through Bytes2HImage, which pins the array only for
 * the GenImage1 call. Images go back to bytes through HImage2Bytes, which copies width × height
 * bytes from the first channel; the list and array variants loop over these two. Folder readers
 * filter file paths with a regular expression, read the matches as one HALCON object tuple and
 * split it with 1-based SelectObj calls. Almost every method catches its own exceptions, logs them
 * and returns whatever partial or empty result it has, so callers must check for null or
 * uninitialized images instead of catching.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Sense.Client.SDK;

namespace Sense.Algorithm.FSI;

/// <summary>
/// Halcon 图像数据类型的转换、读取、存储 与 其他数据类型之间转换的 类
/// </summary>
public class HalconTypeHelper
{

    #region halcon图像类型转换  HObject，HImage 与 byte[] 类型相互转换

    /// <summary>
    /// 将 byte[] 数据流类型 转换为 HImage 类型
    /// </summary>
    /// <param name="imageData"></param>
    /// <param name="imageWidth"></param>
    /// <param name="imageHeight"></param>
    /// <returns></returns>
    public static HImage Bytes2HImage(byte[] imageData, int imageWidth = 4096, int imageHeight = 3072)
    {
        HImage hImage = new HImage();
        GCHandle gCHandle = new GCHandle();
        IntPtr intPtr = new IntPtr();
        try
        {
            // Pinning stops the garbage collector from moving imageData while HALCON reads from
            // its address. GenImage1 reads width × height bytes from there, so for the defaults
            // the array is expected to hold 4096 × 3072 = 12,582,912 bytes.
            gCHandle = GCHandle.Alloc(imageData, GCHandleType.Pinned);
            intPtr = gCHandle.AddrOfPinnedObject();
            hImage.GenImage1("byte", imageWidth, imageHeight, intPtr);
        }
        catch (Exception e)
        {
            // On failure the error is logged and the new, uninitialized HImage is still returned,
            // so callers can test IsInitialized instead of catching.
            Logger.LogError(e.ToString());
            Console.WriteLine("Byte[] 数据流转 HImage 图片异常：" + e.ToString());
        }
        finally
        {
            // Freeing in finally releases the pin whether or not GenImage1 succeeded.
            gCHandle.Free();
        }
        return hImage;
    }
    /// <summary>
    /// Performs the same conversion as Bytes2HImage but also returns the address that was pinned
    /// during GenImage1. The handle is freed before returning, and the address stays IntPtr.Zero if
    /// pinning never happened.
    /// </summary>
    public static (HImage, IntPtr) Bytes2HImageTest(byte[] imageData, int imageWidth = 4096, int imageHeight = 3072)
    {
        HImage hImage = new HImage();
        GCHandle gCHandle = new GCHandle();
        IntPtr intPtr = IntPtr.Zero;
        try
        {
            gCHandle = GCHandle.Alloc(imageData, GCHandleType.Pinned);
            intPtr = gCHandle.AddrOfPinnedObject();
            hImage.GenImage1("byte", imageWidth, imageHeight, intPtr);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("Byte[] 数据流转 HImage 图片异常：" + e.ToString());
        }
        finally
        {
            gCHandle.Free();
        }
        return (hImage, intPtr);
    }
    /// <summary>
    /// 将 HImage 图像类型 转换为 byte[] 数据流
    /// </summary>
    /// <param name="hImage"></param>
    /// <returns></returns>
    public static byte[] HImage2Bytes(HImage hImage)
    {
        byte[] imageData = null;
        IntPtr intPtr = new IntPtr();
        
        try
        {
            // A null or uninitialized image yields a null array rather than an exception.
            if (hImage != null && hImage.IsInitialized())
            {
                hImage.GetImageSize(out int width, out int height);
                // The buffer assumes one byte per pixel: a 4096 × 3072 image gives 12,582,912
                // bytes, and exactly that many bytes are read from the pointer GetImagePointer1
                // returns.
                imageData = new byte[width * height];
                intPtr = hImage.GetImagePointer1(out string type, out int wid, out int hei);
                Marshal.Copy(intPtr, imageData, 0, imageData.Length);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("HImage 转 Byte[] 数据流图片异常：" + e.ToString());
        }
        return imageData;
    }

    /// <summary>
    /// 将 List<byte[]> 数据流类型 转换为 HImage[] 类型
    /// </summary>
    /// <param name="imageDatas"></param>
    /// <param name="imageWidth"></param>
    /// <param name="imageHeight"></param>
    /// <returns></returns>
    public static HImage[] Bytes2HImages(List<byte[]> imageDatas, int imageWidth = 4096, int imageHeight = 3072)
    {
        // A null imageDatas throws here, outside the try block. Bytes2HImage handles its own
        // errors, so each slot receives an image, whether or not it is initialized.
        HImage[] hImage = new HImage[imageDatas.Count];
        try
        {
            for (int i = 0; i < imageDatas.Count; i++)
                hImage[i] = Bytes2HImage(imageDatas[i], imageWidth, imageHeight);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("List<byte[]> 数据流转 HImage[] 图片异常：" + e.ToString());
        }
        return hImage;
    }
    /// <summary>
    /// 将 List<byte[]> 数据流类型 转换为 List<HImage> 数据类型
    /// </summary>
    /// <param name="imageDatas"></param>
    /// <param name="imageWidth"></param>
    /// <param name="imageHeight"></param>
    /// <returns></returns>
    public static List<HImage> ListBytes2ListImage(List<byte[]> imageDatas, int imageWidth = 4096, int imageHeight = 3072)
    {
        // There is no try block here, so a null imageDatas throws to the caller. Each entry yields
        // one image, in input order.
        List<HImage> imageListHalcon = new List<HImage>();
        int imageCount = imageDatas.Count;
        for (int j = 0; j < imageCount; j++)
        {
            byte[] imageData = imageDatas[j];
            HImage image = Bytes2HImage(imageData, imageWidth, imageHeight);
            imageListHalcon.Add(image);
        }
        return imageListHalcon;
    }
    /// <summary>
    /// 将 文件夹目录读取为 List<HImage> 数据类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static List<HImage> ImagesFile2ListImage(string imagesFile)
    {
        List<HImage> imageListHalcon = new List<HImage>();
        // The folder is read twice: once by CountImageFileNum for the count and once more below
        // for the images themselves.
        int count = CountImageFileNum(imagesFile);
        HObject hObject = new HObject();
        try
        {
            hObject = ImagesFile2HObjects(imagesFile);
            for (int j = 0; j < count; j++)
            {
                // SelectObj is 1-based, hence j + 1. Hobject2Himage then rebuilds each selected
                // image from its first-channel pointer.
                HObject od = hObject.SelectObj(j + 1);
                HImage hImage = Hobject2Himage(od);
                imageListHalcon.Add(hImage);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("将图像文件夹中的图像转换成List<HImage>  异常：" + e.ToString());
        }
        return imageListHalcon;
    }
    /// <summary>
    /// 将 文件夹目录读取为 List<byte[]> 数据类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static List<byte[]> ImagesFile2ListBytes(string imagesFile)
    {
        List<byte[]> imageDatas = new List<byte[]>();
        try
        {
            List<HImage> hImages = ImagesFile2ListImage(imagesFile);
            int count = CountImageFileNum(imagesFile);
            for (int j = 0; j < count; j++)
            {
                // Each image is converted to bytes and then disposed, so the returned list holds
                // only managed arrays. A null result from HImage2Bytes is added as it is.
                byte[] imageData = HImage2Bytes(hImages[j]);
                imageDatas.Add(imageData);
                hImages[j].Dispose();
            }
            hImages.Clear();
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("将图像文件夹中的图像转换成 List<byte[]>  异常：" + e.ToString());
        }
        return imageDatas;
    }
    /// <summary>
    /// 将 文件夹目录读取为 List<HRegion> 数据类型
    /// </summary>
    /// <param name="regionsFileDir"></param>
    /// <param name="fileExpression"></param>
    /// <returns></returns>
    public static List<HRegion> RegionsFile2ListRegion(string regionsFileDir, string fileExpression)
    {
        List<HRegion> regions = new List<HRegion>();
        HTuple regionFiles = new HTuple();
        HTuple expression = new HTuple();
        HTuple tupleSelected = new HTuple();
        try
        {
            // ListFiles returns full paths, and TupleRegexpSelect keeps those that match
            // fileExpression, so the pattern is tested against the whole path, not only the file
            // name.
            regionFiles = HMisc.ListFiles(regionsFileDir, "files");
            expression = new HTuple(fileExpression);
            tupleSelected = regionFiles.TupleRegexpSelect(expression);
            int regionCount = tupleSelected.Length;
            for (int i = 0; i < regionCount; i++)
            {
                HRegion hRegion = new HRegion();
                // A read failure stops the loop, and regions read before it remain in the returned
                // list.
                hRegion.ReadRegion(tupleSelected[i]);
                regions.Add(hRegion);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("将图像文件夹中的区域文件转换成 List<HRegion>  异常：" + e.ToString());
        }
        finally
        {
            regionFiles.Dispose();
            expression.Dispose();
            tupleSelected.Dispose();
        }
        return regions;
    }
    /// <summary>
    /// 读取文件夹中图像文件 转换为 HImage 类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static HImage ImageFile2HImage(string imagesFile)
    {
        HImage hImage = new HImage();
        try
        {
            // A missing or unreadable file leaves the image uninitialized; it is still returned
            // after the error is logged.
            hImage.ReadImage(imagesFile);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("读取图像文件成 HImage 异常：" + e.ToString());
        }
        return hImage;
    }

    /// <summary>
    ///  读取文件夹中图像文件 转换为 HObject 类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static HObject ImagesFile2HObjects(string imagesFile)
    {
        HObject hObj = new HObject();
        HTuple imageFiles = new HTuple();

        try
        {
            hObj.GenEmptyObj();
            // Only paths ending in bmp, jpg, jpeg, png, tif or tiff, in any letter case, are kept.
            // ReadImage then loads all of them into one object tuple in the order ListFiles
            // returned them.
            imageFiles = HMisc.ListFiles(imagesFile, "files").TupleRegexpSelect(new HTuple(@"\.(bmp|jpg|jpeg|png|tif|tiff)$", "ignore_case"));
            HOperatorSet.ReadImage(out hObj, imageFiles);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("将图像文件夹中的图像转换成 HObject 异常：" + e.ToString());
        }
        finally
        {
            imageFiles.Dispose();
        }
        return hObj;
    }
    /// <summary>
    ///  读取文件夹中区域文件 转换为 HObject 类型
    /// </summary>
    /// <param name="regionsFile"></param>
    /// <returns></returns>
    public static HObject RegionsFile2HObjects(string regionsFile)
    {
        HObject hObject = new HObject();
        HTuple files = new HTuple();
        HTuple expression = new HTuple(".tif");
        try
        {
            hObject.GenEmptyObj();
            files = HMisc.ListFiles(regionsFile, "files");
            // The pattern ".tif" is an unanchored regular expression in which the dot matches any
            // character, so any path containing some character followed by "tif" is selected.
            HOperatorSet.TupleRegexpSelect(files, expression, out HTuple regionFiles);
            HOperatorSet.ReadRegion(out hObject, regionFiles);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("将图像文件夹中的图像转换成 HObject 异常：" + e.ToString());
        }
        finally
        {
            files.Dispose();
            expression.Dispose();
        }
        return hObject;
    }

    /// <summary>
    /// 计算文件夹下图片张数
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static int CountImageFileNum(string imagesFile)
    {
        // Counting loads every image in the folder and then disposes them again; on error the
        // count stays 0.
        int count = 0;  
        HObject hObjs = new HObject();
        try
        {
            hObjs = ImagesFile2HObjects(imagesFile);
            count = hObjs.CountObj();
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("计算文件夹下图片数量 异常：" + e.ToString());
        }
        finally
        {
            hObjs.Dispose();
        }
        return count;
    }

    /// <summary>
    /// 读取文件夹下的所有图片成 HImage[] 类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static HImage[] ImagesFile2HImages(string imagesFile)
    {
        int count = CountImageFileNum(imagesFile);
        // If reading fails, this pre-sized array of nulls is what gets returned.
        HImage[] hImagesArr = new HImage[count];
        HObject od = new HObject();
        try
        {
            od = ImagesFile2HObjects(imagesFile);
            // The object tuple is disposed in finally. The returned images are separate HImage
            // objects created by Hobject2Himage and belong to the caller.
            hImagesArr = Hobjects2Himages(od);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("读取图像文件夹下所有图片成 HImage[] 异常：" + e.ToString());
        }
        finally
        {
            od.Dispose();
        }
        return hImagesArr;
    }
    /// <summary>
    /// 读取文件夹下的所有图片成 List<HImage> 类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static List<HImage> ImagesFile2ListHImage(string imagesFile)
    {
        List<HImage> imageList = new List<HImage>();
        try
        {
            HObject od = ImagesFile2HObjects(imagesFile);
            // Unlike ImagesFile2ListImage, the count comes from the loaded object itself, so the
            // folder is read only once. j runs from 1 to count to match the 1-based SelectObj.
            int count = od.CountObj();
            for (int j = 1; j <= count; j++)
            {
                HObject od1 = od.SelectObj(j);
                HImage hImage = Hobject2Himage(od1);
                imageList.Add(hImage);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("读取图像文件夹下所有图片成 List<HImage> 异常：" + e.ToString());
        }
        return imageList;
    }

    /// <summary>
    /// 将多张图片合并为 1个图像对象集合
    /// </summary>
    /// <param name="hImages"></param>
    /// <returns></returns>
    public static HImage HImages2HImage(HImage[] hImages)
    {
        HImage hImageResult = new HImage();
        try
        {
            // Starting from an empty object lets ConcatObj build a tuple whose element count
            // equals hImages.Length; for example, three images give CountObj 3.
            hImageResult.GenEmptyObj();
            // Only the first slot is checked for null. An empty array throws
            // IndexOutOfRangeException here, which is logged, and the empty object is returned.
            if (hImages[0] != null)
            {
                for (int j = 0; j < hImages.Length; j++)
                    hImageResult = hImageResult.ConcatObj(hImages[j]);
            }
            else
            {
                Logger.LogInfo("HImage[] 转 HImage 错误：第一张图片为空");
                Console.WriteLine("HImage[] 转 HImage 错误：第一张图片为空");
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("HImage[] 转 HImage 异常：" + e.ToString());
        }
        return hImageResult;
    }

    /// <summary>
    /// 将 读取文件夹下的文件 转换为 byte[] 类型
    /// </summary>
    /// <param name="imagesFile"></param>
    /// <returns></returns>
    public static byte[] ImageFile2Bytes(string imagesFile, int imageWidth = 4096, int imageHeight = 3072)
    {
        // The size parameters only set this initial buffer. It is replaced by the result of
        // HImage2Bytes, whose length comes from the file's own dimensions, or by null when the
        // file could not be read.
        byte[] imageData = new byte[imageWidth * imageHeight];
        HImage hImage = new HImage();
        try
        {
            hImage = ImageFile2HImage(imagesFile);
            imageData = HImage2Bytes(hImage);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("单通道 图像文件路径 转换成 byte[] 类型 异常：" + e.ToString());
        }
        finally
        {
            hImage.Dispose();
        }
        return imageData;
    }

    /// <summary>
    /// 将 HObject 图像类型 转换为 HImage 图像类型
    /// </summary>
    /// <param name="hObject"></param>
    /// <returns></returns>
    public static HImage Hobject2Himage(HObject hObject)
    {
        HImage hImage = new HImage();
        HTuple inputAddress = new HTuple();
        HTuple imageType = new HTuple();
        HTuple imageWidth = new HTuple();
        HTuple imageHeight = new HTuple();
        try
        {
            // Reads the type, size and data pointer of the first channel. GenImage1 then builds a
            // new single-channel image of the same type and size from that pointer.
            HOperatorSet.GetImagePointer1(hObject, out inputAddress, out imageType, out imageWidth, out imageHeight);
            hImage.GenImage1(imageType, imageWidth, imageHeight, inputAddress);
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("Hobject 转换成 Himage 异常：" + e.ToString());
        }
        finally
        {
            inputAddress.Dispose(); 
            imageType.Dispose();
            imageWidth.Dispose(); 
            imageHeight.Dispose();
        }
        return hImage;
    }

    /// <summary>
    /// 将 HObject 图像类型 转换为 HImage 图像类型
    /// </summary>
    /// <param name="hObject"></param>
    /// <returns></returns>
    public static HImage[] Hobjects2Himages(HObject hObjects)
    {
        // SelectObj is 1-based, so element j + 1 fills slot j. Only the last selected object is
        // disposed in finally, and after an error the later slots stay null.
        int resultNum = hObjects.CountObj();
        HImage[] hImagesArr = new HImage[resultNum]; 
        HObject od = new HObject();
        try
        {
            for (int j = 0; j < resultNum; j++)
            {
                od = hObjects.SelectObj(j + 1);
                hImagesArr[j] = Hobject2Himage(od);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e.ToString());
            Console.WriteLine("Hobjects 数组转换成 Himage[] 异常：" + e.ToString());
            
        }
        finally
        {
            od.Dispose();
        }
        return hImagesArr;
    }

    /// <summary>
    /// 将 HObject 单通道图像类型 转换为 HImage 单通道图像类型
    /// </summary>
    /// <param name="hObj"></param>
    /// <returns></returns>
    public HImage HObject2HImage1(HObject hObj)
    {
        // Unlike the static helpers, this instance method has no error handling, so HALCON
        // exceptions reach the caller.
        HImage hImage = new HImage();
        HOperatorSet.GetImagePointer1(hObj, out HTuple pointer, out HTuple type, out HTuple width, out HTuple height);
        hImage.GenImage1(type, width, height, pointer);
        return hImage;
    }
    /// <summary>
    /// 将 HObject 三通道图像类型 转换为 HImage 三通道图像类型
    /// </summary>
    /// <param name="hObj"></param>
    /// <returns></returns>
    public HImage HObject2HImage3(HObject hObj)
    {
        HImage hImage = new HImage();
        // Uses three channel pointers, so hObj must have three channels; the result is a new
        // three-channel image of the same type and size.
        HOperatorSet.GetImagePointer3(hObj, out HTuple pointer1, out HTuple pointer2, out HTuple pointer3, out HTuple type, out HTuple width, out HTuple height);
        hImage.GenImage3(type, width, height, pointer1, pointer2, pointer3);
        return hImage;
    }
    #endregion
}
