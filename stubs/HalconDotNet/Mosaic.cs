// Stand-in for MVTec HALCON's HalconDotNet, written from the project's callers: projective matrices and mosaics (issue 8).
namespace HalconDotNet
{
    public partial class HHomMat2D
    {
        /// <summary>vector_to_proj_hom_mat2d: sets this matrix to the 3x3 projective map of points (px,py) onto (qx,qy).</summary>
        public void VectorToProjHomMat2d(HTuple px, HTuple py, HTuple qx, HTuple qy, string method, HTuple covXX1, HTuple covYY1, HTuple covXY1,
            HTuple covXX2, HTuple covYY2, HTuple covXY2) => throw new NotImplementedException("stand-in: issue 8");
    }

    public partial class HImage
    {
        /// <summary>gen_projective_mosaic over this image tuple; startImage and mappings are 1-based image indices.</summary>
        public HImage GenProjectiveMosaic(int startImage, HTuple mappingSource, HTuple mappingDest, HHomMat2D[] homMatrices2D,
            string stackingOrder, string transformDomain, out HHomMat2D[] mosaicMatrices2D) => throw new NotImplementedException("stand-in: issue 8");
    }

    public static partial class HOperatorSet
    {
        public static void VectorToProjHomMat2d(HTuple px, HTuple py, HTuple qx, HTuple qy, HTuple method, HTuple covXX1, HTuple covYY1, HTuple covXY1,
            HTuple covXX2, HTuple covYY2, HTuple covXY2, out HTuple homMat2D, out HTuple covariance)
        {
            var m = new HHomMat2D();
            m.VectorToProjHomMat2d(px, py, qx, qy, method.S, covXX1, covYY1, covXY1, covXX2, covYY2, covXY2);
            homMat2D = m; covariance = new HTuple();
        }
        public static void GenProjectiveMosaic(HObject images, out HObject mosaicImage, HTuple startImage, HTuple mappingSource, HTuple mappingDest,
            HTuple homMatrices2D, HTuple stackingOrder, HTuple transformDomain, out HTuple mosaicMatrices2D)
        {
            var mats = Enumerable.Range(0, homMatrices2D.Length / 9).Select(i => new HHomMat2D(homMatrices2D.DArr.Skip(9 * i).Take(9).ToArray())).ToArray();
            mosaicImage = new HImage(images).GenProjectiveMosaic(startImage, mappingSource, mappingDest, mats, stackingOrder.S, transformDomain.S, out var outMats);
            mosaicMatrices2D = new HTuple(outMats.SelectMany(m => m.M).ToArray());
        }
    }
}
